/*
 * A singleton tray that slides in to local (0,0,0), with its collider on and its first two
 * children hidden, and slides out to local x 500. instance is set in Start rather than Awake, so
 * callers must run after this Start.
 */
using UnityEngine;

public class HandTray : MonoBehaviour {

	public static HandTray instance;
	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	public void TrayIn () {
		GetComponent<BoxCollider2D> ().enabled = true;
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
		gameObject.transform.GetChild (0).gameObject.SetActive (false);
		gameObject.transform.GetChild (1).gameObject.SetActive (false);
	}

	public void TrayOut() {
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (500, 0, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
	}
}
