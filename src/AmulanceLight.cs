/*
 * Pulses a UI Image forever: after `delay` seconds it fades alpha to 0.3 and back to full. Each
 * cycle lasts 0.6 s. `delay` offsets only the first pulse.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AmulanceLight : MonoBehaviour
{
    public float delay;
    Image light;

    void Start()
    {
        light = GetComponent<Image>();
        StartCoroutine(LightAnimation());
    }

    IEnumerator LightAnimation()
    {
        yield return new WaitForSeconds(delay);
        while (true)
        {
            light.CrossFadeAlpha(0.3f, 0.3f, false);
            yield return new WaitForSeconds(0.3f);
            light.CrossFadeAlpha(1, 0.3f, false);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
