/*
 * Shows a text popup over a half-transparent backdrop; on Cancel it shrinks the popup, fades the
 * screen and loads sceneChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Superhero_Popup : MonoBehaviour {

    public Image BG;
    public GameObject popup;
    public Text popupText;

    /// <summary>
    /// Each Awake overwrites it, so it points at the latest popup to wake.
    /// </summary>
    public static Superhero_Popup instance;

    bool popupShown;

    public string sceneChange;

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        BG.CrossFadeAlpha(0, 0, false);       
    }

    public void SetSceneString(string scene)
    {
        sceneChange = scene;
    }

    public void ShowPopup(string txt)
    {
        // popupShown is never reset, so each instance shows the popup only once and ignores later
        // calls.
        if (!popupShown)
        {
            popupShown = true;
            popupText.text = txt;
            BG.enabled = true;
            BG.CrossFadeAlpha(0.5f, 0, false);
            iTween.ScaleTo(popup, iTween.Hash("scale", Vector3.one, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    public void Cancel()
    {
        StartCoroutine(Cancel_E());
    }

    IEnumerator Cancel_E()
    {
        SoundController._SC.SimpleButtonTapSound();
        iTween.ScaleTo(popup, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.5f);
        Fade._Fade.FadeInFadeOut();
        // 0.7 seconds is when FadeInFadeOut reaches full cover, so the scene switch happens behind
        // the opaque image.
        yield return new WaitForSeconds(0.7f);
        SceneManager.LoadScene(sceneChange);
    }

}
