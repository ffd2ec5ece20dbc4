/*
 * Shows one of three popups picked by MyConstants.CHAR_NO and closes the angina popup on request.
 * Each open waits, calls Fade._Fade.FadeInFadeOut and activates its popup 0.7s later. Closing sets
 * HS_Sew.turn to 1, swaps in a fresh heart, hides the popup after 0.7s and calls EnableTool(5) one
 * second after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HS_PopupManager : MonoBehaviour 
{
	public GameObject heartAngina_popup, heartrepair, heartAorta_popup;
	HS_Tools _toolManager;
	HS_Sew _sew;
	Heart_Animation _heart;
	HS_Handtray _tray;

	/// <summary>
	/// Set in Start, so it is null until this object's Start has run.
	/// </summary>
	public static HS_PopupManager instance;

	void Start () 
	{
		_toolManager = FindObjectOfType<HS_Tools> ();
		_sew=FindObjectOfType<HS_Sew>();
		_heart=FindObjectOfType<Heart_Animation>();
		_tray=FindObjectOfType<HS_Handtray>();
		instance = this;
	}

	public void OpenPopup()
	{
		// A CHAR_NO other than 1, 2 or 3 opens nothing.
		if (MyConstants.CHAR_NO == 1)
			StartCoroutine (OpenHeartBlock ());

		if (MyConstants.CHAR_NO == 2)
			StartCoroutine (OpenHeartAorta ());

		if (MyConstants.CHAR_NO == 3)
			StartCoroutine (OpenHeartRepair ());
	}

	IEnumerator OpenHeartRepair()
	{
		yield return new WaitForSeconds (1f);
		Fade._Fade.FadeInFadeOut ();
		yield return new WaitForSeconds (0.7f);
		heartrepair.SetActive (true);
	}

	IEnumerator CloseHeartRepair()
	{
		Fade._Fade.FadeInFadeOut ();
		yield return new WaitForSeconds (0.7f);
		heartrepair.SetActive (false);
		_tray.StartCoroutine ("BringTray",0.2f);
	}


	IEnumerator OpenHeartBlock()
	{
		yield return new WaitForSeconds (2f);
		Fade._Fade.FadeInFadeOut ();
		yield return new WaitForSeconds (0.7f);
		heartAngina_popup.SetActive (true);
	}

	public void CloseAngina()
	{
		StartCoroutine (CloseHeartBlockPopup ());
	}

	/// <summary>
	/// The fresh heart is placed before the fade starts, and the tool is enabled 1.7s after closing
	/// begins.
	/// </summary>
	IEnumerator CloseHeartBlockPopup()
	{
		_sew.turn = 1;
		_heart.ReplaceFreshHeart ();
		Fade._Fade.FadeInFadeOut ();
		yield return new WaitForSeconds (0.7f);
		heartAngina_popup.SetActive (false);
		yield return new WaitForSeconds (1f);
		_toolManager.EnableTool (5);
	}

	IEnumerator OpenHeartAorta()
	{
		yield return new WaitForSeconds (2f);
		Fade._Fade.FadeInFadeOut ();
		yield return new WaitForSeconds (0.7f);
		heartAorta_popup.SetActive (true);
	}

	IEnumerator CloseHeartAorta()
	{
		yield return new WaitForSeconds (1f);
		_sew.turn = 1;
		_heart.ReplaceFreshHeart ();
		yield return new WaitForSeconds (2f);
		Fade._Fade.FadeInFadeOut ();
		yield return new WaitForSeconds (0.7f);
		heartAorta_popup.SetActive (false);
		yield return new WaitForSeconds (1f);
		_toolManager.EnableTool (5);
	}
}
