/*
 * Sets Exit.stopAtLoading to true, then loads the named scene. Start is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DummySelection : MonoBehaviour {

	void Start () {

	}
	
	public void ChangeScene(string scene)
    {
        Exit.stopAtLoading = true;
        SceneManager.LoadScene(scene);
    }	
}
