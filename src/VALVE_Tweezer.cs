/*
 * Runs the tweezer tool. Dragging the bottom tweezer onto the tweezer collider picks up the part:
 * its child shows the sprite at tweezerLoc, the collider's parent image hides, emptyValve appears
 * and the side tray slides in. Dropping it on the side tray parks it there, and after 0.8 s the
 * tray slides back and tool 4 is enabled. The tag marks the stage: "Respawn" after the pickup, and
 * "Untagged" once parked, which blocks all dragging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AnimationOrTween;

public class VALVE_Tweezer : MonoBehaviour {

	public Vector3 returnPosition;
	Image tray_img ;
	GameObject moving_tool;
	GameObject bottom_tray;
	GameObject tweezer_Collider;

	/// <summary>
	/// Resources path of the sprite shown in the tweezer after the pickup.
	/// </summary>
	public string tweezerLoc;
	public GameObject sideTray;
	SoundController _sc;
	VALVE_Tools _manager;
	public GameObject emptyValve;

	/// <summary>
	/// Set only by BeginDrag and never cleared, so a tweezer already being dragged keeps following
	/// the pointer after the pickup.
	/// </summary>
	bool canMove ;

	// Use this for initialization
	void Start () {

		tray_img = gameObject.GetComponent<Image>();
		bottom_tray = gameObject.transform.parent.gameObject;

		_manager = FindObjectOfType<VALVE_Tools>();
		_sc = FindObjectOfType<SoundController>();

		moving_tool = gameObject.transform.GetChild(0).gameObject;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D ( Collider2D collider) {

		if(collider.name == "tweezerCollider" && gameObject.name == "bottomTweezer"){

			// "Respawn" stops BeginDrag from restarting and sends EndDrag to its second branch.
			gameObject.tag = "Respawn";
			collider.GetComponent<BoxCollider2D>().enabled = false;
			tray_img.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(tweezerLoc);
			collider.transform.parent.GetComponent<Image>().enabled = false;

			sideTray.GetComponent<TweenPosition> ().enabled = true;
			tweezer_Collider = collider.gameObject;
			emptyValve.GetComponent<Image>().enabled = true;

			_manager.DisbaleHint(0);


		}
		else if(collider.name == "sideTray" && gameObject.name == "bottomTweezer"){

			gameObject.tag = "Untagged";
			_sc.PlayMetalSound();

			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			// Parenting to the side tray makes the local move to (-56, 92) and the 234 degree
			// rotation relative to that tray.
			gameObject .transform.parent = collider.transform;

			sideTray.transform.GetChild(0).GetComponent<Image>().enabled = false;

			iTween.MoveTo(gameObject, iTween.Hash( 
				"position", new Vector3(-56f, 92, 0f), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

			iTween.RotateTo(gameObject, iTween.Hash( 
				"z", 234, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));


			StartCoroutine(MoveOutTray());

			_sc.PlayMetalSound();

		}
		
	}

	
	IEnumerator MoveOutTray(){
		yield return new WaitForSeconds(0.8f);

			sideTray.GetComponent<TweenPosition>().PlayReverse();

			_manager.EnableTool(4);
			
	}
	 

	public void BeginDrag(){

		if(gameObject.tag != "Untagged" && gameObject.tag != "Respawn" ){
		tray_img.enabled = false;
		moving_tool.SetActive(true);
		canMove = true;

		_manager.ShowHint(0);

		DestroyImmediate(GetComponent<iTween>());

		}
		
	
	}

	public void Drag () {

		 if(gameObject.tag != "Untagged"  && canMove){
			gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
			Input.mousePosition.y, 10));


		}
	}
	public void EndDrag () {

		 if(gameObject.tag != "Untagged"){

			 // Before the pickup the tweezer returns to the tray; after it, it flies to (500, 400)
			 // and stays visible.
			 if(gameObject.tag != "Respawn"){
			iTween.MoveTo(gameObject, iTween.Hash( 
				"position", returnPosition, "time", 0.25, "islocal", true));
			
			// 0.26 s lets the 0.25 s return tween finish before the images swap back.
			Invoke("ChangeImages", 0.26f);

					_manager.DisbaleHint(0);
			 }
			 else {
				 iTween.MoveTo(gameObject, iTween.Hash( 
				"position", new Vector3(500, 400, 0), "time", 0.25, "islocal", true));
			 }
		}


	}

	void ChangeImages () {
		tray_img.enabled = true;
		moving_tool.SetActive(false);
	}
}
