/*
 * Shows an exit confirmation popup from a button or the Escape key and freezes game time behind
 * it. Yes quits the application. No shrinks the popup and hides it. The static stopExitPopUp flag,
 * set by Pause, decides whether No restores time and closes on scaled time, or leaves time frozen
 * and waits in real time.
 */
using UnityEngine;
using System.Collections;

public class Exit : MonoBehaviour {

	public GameObject exitPopupParent;
	public GameObject popup;
	public GameObject exitButtonGO;
	public GameObject transBG;
	public bool isMainMenu;
	private bool isFirstClick;
	public static bool stopAtLoading = true;
	public static bool stopExitPopUp = false;

	// Use this for initialization
	void Start ()
	{
		if (isMainMenu)
		{
			exitButtonGO.SetActive (true);
		}
		else
		{
			exitButtonGO.SetActive (false);
		}
		StartCoroutine (EnableExitClick ());
	}

	// Update is called once per frame
	void Update ()
	{
		// Escape is ignored until EnableExitClick has cleared stopAtLoading.
		if (Input.GetKeyDown (KeyCode.Escape) && stopAtLoading == false && Pause.pauseClicked)
		{
			ExitClicked ();
		}
	}

	public void ExitClicked()
	{
		AdsController._ads.SHOW_ON_EXIT ();
		transform.SetAsLastSibling ();
		exitPopupParent.SetActive (true);
		// ignoreTimeScale keeps the tween playing once timeScale drops to 0.
		iTween.ScaleTo (popup, iTween.Hash ("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear,"ignoreTimeScale",true));
		StartCoroutine (AnimStopE (0f));
	}

	IEnumerator AnimStopE(float timeScale)
	{
		// Even a zero wait defers to the next frame, so time freezes only after the scale tween
		// has started.
		yield return new WaitForSeconds (0f);
		Time.timeScale = timeScale;
	}

	public void YesClick()
	{
		Application.Quit ();	
	}

	public void NoClick()
	{
		if(Pause.pauseClicked)
		{
			
			iTween.ScaleTo (popup, iTween.Hash ("scale", Vector3.zero, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear,"ignoreTimeScale",true));

			if (stopExitPopUp == true) {
				// The pause popup is open here, so time stays at 0 and only a real-time wait can
				// finish.
				StartCoroutine (ExitPopupCloseRealtimeDelay ());
			} else {
				Time.timeScale = 1;
				// 0.21 seconds is just past the 0.2-second shrink.
				Invoke ("ExitPopupCloseDelay", 0.21f);
			}

		}
	}

	void ExitPopupCloseDelay()
	{
		exitPopupParent.SetActive (false);

	}

	IEnumerator ExitPopupCloseRealtimeDelay()
	{
		float start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < start + 0.5f)
		{
			yield return null;
		}
		exitPopupParent.SetActive (false);
	}

	IEnumerator EnableExitClick()
	{
		Debug.Log (stopAtLoading);
		// This counts scaled time.
		yield return new WaitForSeconds (3f);
		stopAtLoading = false;

	}
}
