/*
 * Lets the player drag a medicine bottle from the bottom tray onto a target and pour it. BeginDrag
 * shows the bottle and cap and slides the cap away. Hitting the collider named "MedicineCollider"
 * untags the object, which stops further drag handling, and starts BottleAnimation. That coroutine
 * fades in the medicine image and plays a particle burst. BottleGoBack then plays finish
 * particles, fades the medicine out, returns cap and bottle to the tray, calls EnableTool(13) and
 * activates bandage_collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HS_Medicine : MonoBehaviour 
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject bottle, medicine_coll;
	public Vector3 returnPosition;

	public GameObject cap;
	public Image medicine;
	HS_Tools _manager;
	SoundController _sc;

	public GameObject medicine_hint;
	public GameObject bandage_collider;

	void Start () 
	{
		bottom_tray = this.gameObject.transform.parent.gameObject;
		tray_img = gameObject.GetComponent <Image>	();
		bottle = this.gameObject.transform.GetChild (0).gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		// A zero duration makes the medicine image transparent at once, so BottleAnimation can
		// fade it in over 1.2s.
		medicine.CrossFadeAlpha (0f, 0f, false);
		_sc=FindObjectOfType<SoundController>();
	}
		
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name == "MedicineCollider")
		{
			print ("Medicine Collision");
			gameObject.GetComponent <BoxCollider2D>().enabled = false;
			gameObject .tag="Untagged";
			medicine_hint.SetActive (false);
			gameObject.transform.parent = collider.transform;
			// The anchored position is set directly after reparenting, so the bottle jumps to
			// (110,-100) on the target while the 0.5s rotation to 40 degrees runs.
			gameObject.GetComponent <RectTransform>().anchoredPosition=new Vector2(110f,-100f);
			iTween.RotateTo (gameObject, iTween.Hash ("z", 40, "easetype", iTween.EaseType.linear, "time", 0.5f, "islocal", true));
			// Hides the target's second child image, so the target needs at least two children.
			collider.transform.GetChild (1).GetComponent <Image>().enabled=false;
			StartCoroutine ("BottleAnimation");
			medicine_coll = collider.gameObject;
		}
	}

	IEnumerator BottleAnimation()
	{
		yield return new WaitForSeconds (0.5f);
		print ("Medicine Animation");
		_sc.PlayPyodineSound ();
		medicine.enabled = true;
		medicine.CrossFadeAlpha (1f, 1.2f, false);
		bottle.transform.GetChild (0).GetComponent <ParticleSystem>().Play ();
		yield return new WaitForSeconds (0.2f); 
		// The upward move starts 0.2s after pouring begins and runs for 0.5s.
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (80f, 260f, 0), "time", 0.5f, "easeType",iTween.EaseType.linear, "islocal", true));
		StartCoroutine ("BottleGoBack",bottle);
	}

	IEnumerator BottleGoBack()
	{
		// With this wait, the return starts 2.2s after BottleAnimation began (0.5 + 0.2 + 1.5).
		yield return new WaitForSeconds (1.5f);
		_manager.PlayFinishParticles (medicine_coll, new Vector3 (0f, 55f, -10f));
		// The third argument set to true makes the 3.5s fade ignore the time scale.
		medicine.CrossFadeAlpha (0f, 3.5f, true);
		gameObject.transform.parent = bottom_tray.transform;
		iTween.RotateTo (cap, iTween.Hash ("z", 0, "easetype", iTween.EaseType.easeInOutSine, "time", 0.25f));
		iTween.MoveTo (cap, iTween.Hash ("position", new Vector3 (16f, 94f, 0), "time", 0.25f, "easeType", iTween.EaseType.linear, "islocal", true));
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true, "easeType", iTween.EaseType.linear));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", 0.25, "islocal", true, "easeType", iTween.EaseType.linear));
		_manager.EnableTool (13);
		bandage_collider.SetActive (true);
		Invoke ("ChangeImages",0.25f);
	}

	bool canDrag;
	bool canBegin=true;

	public void BeginDrag()
	{
		// canBegin blocks a new drag until EnableTool runs 0.25s after EndDrag.
		if (gameObject .tag!="Untagged" && canBegin) 
		{
			canBegin = false;
			gameObject.GetComponent <TweenScale> ().enabled = false;
			tray_img.enabled = false;
			bottle.GetComponent <Image>().enabled = true;
			cap.GetComponent <Image>().enabled = true;
			// The cap is reset to its closed spot before it tweens for 0.3s to (200,-50), so each
			// drag replays the opening.
			cap.GetComponent <RectTransform>().anchoredPosition = new Vector2 (-8f, 141f);
			iTween.MoveTo (cap, iTween.Hash ("position", new Vector3 (200, -50, 0), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
			gameObject.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			medicine_hint.SetActive (true);
			canDrag = true;
		}
	}


	public void Drag()
	{
		if (gameObject.tag != "Untagged" && canDrag) 
		{
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void EndDrag()
	{
		if (gameObject .tag!="Untagged") 
		{
			canDrag = false;
			gameObject.GetComponent <TweenScale> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			iTween.RotateTo (cap, iTween.Hash ("z", 0, "easetype", iTween.EaseType.easeInOutSine, "time", 0.25f));
			// BeginDrag snaps the cap back to (-8,141) on the next drag, so where it lands here
			// does not carry over.
			iTween.MoveTo (cap, iTween.Hash ("position", new Vector3 (0, 265, 0), "time", 0.25f, "easeType", iTween.EaseType.linear, "islocal", true));
			Invoke ("ChangeImages", 0.25f);
			Invoke ("EnableTool", 0.25f);
			medicine_hint.SetActive (false);
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;
		bottle.GetComponent <Image>().enabled = false;
		cap.GetComponent <Image>().enabled = false;
		gameObject.transform.localScale=new Vector3(0.6f,0.6f,0.6f);
	}

	void EnableTool()
	{
		canBegin = true;
	}
}
