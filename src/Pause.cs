/*
 * Pause opens a popup that scales in and then freezes time, and Resume restores time and hides the
 * popup after it shrinks. Its static pauseClicked and its writes to Exit.stopExitPopUp tell Exit
 * when Escape works and how No should close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour {

	public GameObject pausePopupParent;
	public GameObject popup;
	public GameObject transBG;
	public int selectionSceneIndex;
	public static bool pauseClicked = true;


	public void PauseClicked()
	{
		AdsController._ads.SHOW_ON_PAUSE_AD ();
		transform.SetAsLastSibling ();
		pauseClicked = true;
		// This cancels a pending PausePopUpCloseDelay, so a quick re-pause is not hidden.
		StopAllCoroutines ();
		Exit.stopExitPopUp = true;
		pausePopupParent.SetActive (true);
		StartCoroutine (PausePopupEnableDelay ());
	}

	IEnumerator PausePopupEnableDelay()
	{
		iTween.ScaleTo (popup, iTween.Hash ("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear,"ignoreTimeScale",true));
		yield return new WaitForSeconds (0.2f);
		// Time freezes only after the 0.2-second scale-in.
		Time.timeScale = 0;
	}

	public void ResumeClick()
	{
		
		Exit.stopExitPopUp = false;	
		StopAllCoroutines ();
		Time.timeScale = 1;
		iTween.ScaleTo (popup, iTween.Hash ("scale", Vector3.zero, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear,"ignoreTimeScale",true));
		StartCoroutine (PausePopUpCloseDelay ());
	}

	IEnumerator PausePopUpCloseDelay()
	{
		yield return new WaitForSeconds (0.5f);
		pausePopupParent.SetActive (false);
	}

	public void Home()
	{
		Exit.stopExitPopUp = false;	
		// Escape is blocked again until EnableExitClick clears it.
		Exit.stopAtLoading = true;
		Time.timeScale = 1;
		SceneManager.LoadScene (selectionSceneIndex);

	}



}
