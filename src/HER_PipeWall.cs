using UnityEngine;

/// <summary>
/// Holds a hint that other objects hide by calling DisableHint.
/// </summary>
public class HER_PipeWall : MonoBehaviour {

	public GameObject hint;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void DisableHint() {
		hint.SetActive (false);
	}
}
