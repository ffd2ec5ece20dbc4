/*
 * Drives a syringe tool that the player drags from the tray onto the object named
 * "InjectionCollider". There it locks in place at an angle and arms its first child for a click.
 * InjectionClick fires once: it pushes the piston and starts InjectionBack. InjectionBack plays
 * particles, returns the syringe to the tray after 1 s and enables tool 1 through HS_Tools. The
 * gameObject's "Untagged" tag blocks the drag handlers once the syringe is attached, and the
 * child's tag controls clicking.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class HS_Injection : MonoBehaviour {
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;

	public Vector3 returnPosition;

	GameObject injection_collider;
	public GameObject piston;
	public GameObject hint;
	HS_Tools _manager;
	SoundController _sc;

	float previousTime;
	float currentTime;
	/// <summary>
	/// Counts clicks; Reset sets it back to zero.
	/// </summary>
	public int clicks;
	bool done;

	bool canDrag;
	bool canBegin = true;

// Use this for initialization
	void Start ()
	{
		tray_img = gameObject.GetComponent<Image> ();
		moving_tool = gameObject.transform.GetChild (0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		_sc = FindObjectOfType<SoundController>();
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "InjectionCollider") {
			print ("Injection Collision");
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.SetParent (collider.transform);
			// From here on the drag handlers skip this object. InjectionBack does not restore the
			// tag, so dragging stays off after the syringe returns.
			gameObject.tag = "Untagged";
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (98, -107, 0), "time", 0.1f, "islocal", true));
			iTween.RotateTo (gameObject, iTween.Hash ("z", 30f, "time", 0.1f));
			hint.SetActive (false);
			injection_collider = collider.gameObject;
			_sc.PlayCollisionSound();
			moving_tool.tag = "MoveToolTag";
		}
	}

	public void InjectionClick(){
		if (moving_tool.tag != "Untagged") {
			clicks++;
			iTween.MoveTo (piston, iTween.Hash ("position", new Vector3 (0, -47, 0), "time", 1f, "islocal", true));
			_sc.PlayInjectionInsertSound();
			// Clearing the child's tag makes further clicks do nothing until Reset moves the
			// piston to -127 and sets the tag back.
			moving_tool.tag = "Untagged";
			StartCoroutine (InjectionBack ());
		}
	}

	IEnumerator Reset ()
	{
		clicks = 0;
		iTween.MoveTo (piston, iTween.Hash ("position", new Vector3 (0, -127, 0), "time", 0.2f, "islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.3f);
		moving_tool.tag = "MoveToolTag";
	}

	IEnumerator InjectionBack ()
	{
		_manager.PlayFinishParticles (injection_collider, new Vector3 (0, 0, -10));
		yield return new WaitForSeconds (1f);
		gameObject.transform.SetParent (bottom_tray.transform);
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true, 
			"easetype", iTween.EaseType.linear));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 0f, "time", 0.25f, "easetype", iTween.EaseType.linear, "islocal", true));
		// ChangeImages runs at 0.26 s, just after the 0.25 s return tween ends, so the tray image
		// replaces the tool in place.
		Invoke ("ChangeImages", 0.26f);
		_manager.EnableTool (1);
	}

	public void BeginDrag ()
	{
		if (gameObject.tag != "Untagged" && canBegin) {
			// EnableTool sets this back 0.25 s after EndDrag, so a new drag cannot start during
			// the return tween.
			canBegin = false;
			gameObject.GetComponent<TweenScale> ().enabled = false;
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive (true);
			hint.SetActive (true);
			canDrag = true;
		}
	}

	public void Drag ()
	{
		if (gameObject.tag != "Untagged" && canDrag) {
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y,
				10));
		}
	}

	public void EndDrag ()
	{
		if (gameObject.tag != "Untagged") {
			canDrag = false;
			gameObject.GetComponent<TweenScale> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.21f);
			hint.SetActive (false);
			Invoke ("EnableTool", 0.25f);
		}
	}

	void ChangeImages ()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
		gameObject.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
	}

	void EnableTool()
	{
		canBegin = true;
	}
}
