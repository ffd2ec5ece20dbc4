/*
 * Animates a loading screen: shows one of three characters at random, hops the letters one after
 * another forever, and fills a bar after a 1 s delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {
    
    public Transform mainCharacter;

    public Image loadingBar;

	public GameObject[] letters;
	TweenPosition tween;

    bool isLoaded;

	void Start () {

		SelectCharacter();
		StartCoroutine(DotAnimation());
        StartCoroutine(FillBar());
	}

	public void SelectCharacter()
	{
		// The int overload of Random.Range excludes the max, so the index is 0, 1 or 2 and the
		// first three children must exist.
		int randomNo = Random.Range(0,3);
		mainCharacter.GetChild(randomNo).gameObject.SetActive(true);
	}

	IEnumerator DotAnimation()
	{
		while (true)
		{
			yield return new WaitForSeconds (0.1f);
			for (int i = 0; i < letters.Length; i++)
			{
				// Each hop adds a temporary TweenPosition, lets it run for 0.05 s and destroys it.
				// The second tween sets y to 0, not back to the starting y.
				tween = letters[i].AddComponent<TweenPosition>();
				tween.from = letters[i].transform.localPosition;
				tween.to = new Vector3(letters[i].transform.localPosition.x,letters[i].transform.localPosition.y + 12,letters[i].transform.localPosition.z);
				tween.duration = 0.05f;
				tween.enabled = true;
				yield return new WaitForSeconds (0.05f);
				Destroy (tween);
				yield return new WaitForSeconds (0.01f);

				tween = letters[i].AddComponent<TweenPosition>();
				tween.from = letters[i].transform.localPosition;
				tween.to = new Vector3(letters[i].transform.localPosition.x,0,letters[i].transform.localPosition.z);
				tween.duration = 0.05f;
				tween.enabled = true;
				yield return new WaitForSeconds (0.05f);
				Destroy (tween);
			}

		}
	}

    IEnumerator FillBar()
    {
        yield return new WaitForSeconds(1);
        while (isLoaded == false)
        {
            yield return new WaitForSeconds(0.01f);
            // Image clamps fillAmount to 0–1, so it reaches exactly 1 after 200 steps, at least 2
            // s of 0.01 s waits.
            loadingBar.fillAmount += 0.005f;
            if (loadingBar.fillAmount == 1)
            {
                isLoaded = true;
            }
        }

    }
	
}
