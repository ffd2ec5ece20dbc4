/*
 * Slides a tapped popup into view and later out again. TapArtery keeps the chosen popup in popup,
 * hides its hint and this object's first child, and has HB_Manager run EnableTool after 0.5 s.
 * PopupBack is invoked by name from HB_Dropper and moves that stored popup to local y 1000.
 */
using UnityEngine;

public class HB_Artery : MonoBehaviour {

	public GameObject[] popups;
	public GameObject[] hints;
	HB_Manager _toolManager;
	HS_PopupManager _popupManager;
	SoundController _sc;
	GameObject popup;

	// Use this for initialization
	void Start () {
		_toolManager = FindObjectOfType<HB_Manager> ();
		_popupManager = FindObjectOfType<HS_PopupManager> ();
		_sc = FindObjectOfType<SoundController>();
	}

	public void TapArtery (int index)
	{
		// index picks matching entries in popups and hints, so both arrays must line up.
		popup = popups [index];
		hints [index].SetActive (false);
		iTween.MoveTo (popup, iTween.Hash ("position", Vector3.zero, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
		_toolManager.Invoke ("EnableTool", 0.5f);
		gameObject.transform.GetChild (0).gameObject.SetActive (false);
		_sc.PlayPopupWooshSound ();
	}

	void PopupBack ()
	{
		iTween.MoveTo (popup, iTween.Hash ("position", new Vector3(0, 1000, 0), "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
		_popupManager.StartCoroutine ("CloseHeartBlockPopup");
		_sc.PlayPopupWooshSound ();
	}
}
