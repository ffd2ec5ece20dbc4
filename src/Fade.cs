/*
 * Drives a persistent full-screen Image used as a fade cover. ScreenLoad and FadeOut take it from
 * opaque to clear and then disable it, FadeIn takes it to opaque and leaves it on, and
 * FadeInFadeOut does both over 1.5 seconds. Callers reach it through the static _Fade, which the
 * first instance claims; later copies destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

    public static Fade _Fade;

    Image imgOfFade;

    public bool delayFadeInStart;

    void Awake()
    {
        if(_Fade == null)
        {
            DontDestroyOnLoad(this);
            _Fade = this;
        }
        else if(_Fade != this)
        {
            // DestroyImmediate inside Awake removes the copy before its Start runs, so the copy
            // never touches its own Image.
            DestroyImmediate(this.gameObject);
        }
    }

    void Start()
    {
        imgOfFade = GetComponent<Image>();
        // screen load
        if (delayFadeInStart)
            Invoke("ScreenLoad", 1);
        else
            ScreenLoad();
    }

    private void Update()
    {
    }

    public void ScreenLoad()
    {

        // The zero-duration call snaps alpha to 1 first, so the 2-second fade always starts from
        // opaque, whatever state the last fade left.
        imgOfFade.CrossFadeAlpha(1f, 0f, true);
        imgOfFade.CrossFadeAlpha(0f, 2f, true);
        StartCoroutine(DisableFadeImage());
    }

    IEnumerator DisableFadeImage()
    {
        yield return new WaitForSeconds(2);
        imgOfFade.enabled = false;
    }

    public void FadeIn()
    {
        imgOfFade.enabled = true;
        imgOfFade.CrossFadeAlpha(0f, 0f, true);
        imgOfFade.CrossFadeAlpha(1f, 1f, true);
    }

    public void FadeOut()
    {
        imgOfFade.CrossFadeAlpha(1f, 0f, true);
        imgOfFade.CrossFadeAlpha(0f, 1f, true);
        StartCoroutine(FadeOutE());
    }

    IEnumerator FadeOutE()
    {
        yield return new WaitForSeconds(1);
        imgOfFade.enabled = false;
    }

    public void FadeInFadeOut()
    {
        imgOfFade.enabled = true;
        StartCoroutine(FadeInThenFadeOutAnimE());
    }

    IEnumerator FadeInThenFadeOutAnimE()
    {
        imgOfFade.CrossFadeAlpha(0f, 0f, true);
        imgOfFade.CrossFadeAlpha(1f, 0.7f, true);
        yield return new WaitForSeconds(0.8f);
        imgOfFade.CrossFadeAlpha(0f, 0.7f, true);
        yield return new WaitForSeconds(0.7f);
        imgOfFade.enabled = false;
    }

}
