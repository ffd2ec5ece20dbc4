/*
 * Makes a UI Image flicker like a failing light. It plays bursts of quick dips to half alpha and
 * back, separated by pauses of minRepeat to maxRepeat seconds, and repeats while the coroutine
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StreetLightFlicker : MonoBehaviour {

    Image light;

    /// <summary>
    /// Never assigned, so it stays 0 and each half of a flicker lasts between 0 and 0.1 seconds.
    /// </summary>
    float minFlickerSpeed;
    float maxFlickerSpeed = 0.1f;

    public float minRepeat;
    public float maxRepeat;

	// Use this for initialization
	void Start ()
    {
        light = GetComponent<Image>();
        StartCoroutine(Flicker_E());
	}

    IEnumerator Flicker_E()
    {
        while (true)
        {
            // The bound is drawn again at each check of the condition, and every draw is 2, 3 or
            // 4, so a burst has at least two flickers and at most four.
            for (int i = 0; i < Random.Range(2, 5); i++)
            {
                float rnd = Random.Range(minFlickerSpeed, maxFlickerSpeed);
                light.CrossFadeAlpha(0.5f, rnd, false);
                yield return new WaitForSeconds(rnd);
                rnd = Random.Range(minFlickerSpeed, maxFlickerSpeed);
                light.CrossFadeAlpha(1, rnd, false);
                yield return new WaitForSeconds(rnd);
            }

            yield return new WaitForSeconds(Random.Range(minRepeat, maxRepeat));

        }
    }

    IEnumerator Flicker_E2()
    {
        while (true)
        {
            for (int i = 0; i < Random.Range(2, 5); i++)
            {
                float rnd = Random.Range(1, 3);
                light.CrossFadeAlpha(0, rnd, false);
                yield return new WaitForSeconds(rnd);
                rnd = Random.Range(1, 3);
                light.CrossFadeAlpha(1, rnd, false);
                yield return new WaitForSeconds(rnd);
            }
            yield return new WaitForSeconds(Random.Range(5, 15));
        }
    }
}
