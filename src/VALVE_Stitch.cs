/*
 * Runs the needle for a stitching step: the player drags the needle onto one of five stitch
 * points, and each hit plays a short sew animation before the needle rejoins the tray for the next
 * stitch. A sew count on this component decides when the step is done. After the fifth stitch the
 * needle tweens to returnPosition, hides, and asks the shared VALVE_Tools to enable tool 6. The
 * tag is the lock: "Untagged" blocks dragging during a stitch, and "Move" re-opens it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VALVE_Stitch : MonoBehaviour {

	public Vector3 returnPosition;
	Image tray_img ;
	GameObject bottom_tray;
	GameObject valve_Collider;

	public GameObject[] stitchHints;
	/// <summary>
	/// Stitches completed so far; reaching 5 ends the step.
	/// </summary>
	int   sewCount = 0;
	VALVE_Tools _manager;
	SoundController _sc;

	/// <summary>
	/// Set only in BeginDrag, so Drag moves the needle only after a drag has properly begun.
	/// </summary>
	bool canMove = false;


	// Use this for initialization
	void Start () {
		tray_img = gameObject.GetComponent<Image>();

		bottom_tray = gameObject.transform.parent.gameObject;

		_manager = FindObjectOfType<VALVE_Tools>();
		_sc = FindObjectOfType<SoundController>();
		
	}
	
	void OnTriggerEnter2D ( Collider2D collider) {
		
			if(collider.name == "stitch1" || collider.name == "stitch2" || collider.name == "stitch3" ||  collider.name == "stitch4" ||
			  collider.name == "stitch5"){

				if(gameObject.name == "needle"){

					// Turning off both colliders stops this stitch, or the needle, from triggering
					// again while it sews.
					collider.GetComponent<BoxCollider2D>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;

					gameObject.tag = "Untagged";
					gameObject.transform.parent.tag = "Untagged";
					iTween.MoveTo(gameObject, iTween.Hash(
						"position", new Vector3(59f, 31f, 0f), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

					collider.transform.GetChild(0).GetComponent<Image>().enabled= false;

					gameObject.transform.SetParent(collider.transform);

					StartCoroutine(SewAnimation(collider.gameObject));

					_sc.PlayStitchesSound();

				}
			}
		
	}

	IEnumerator SewAnimation(GameObject coll ){
		yield return new WaitForSeconds(0.2f);

		sewCount++;
		gameObject.GetComponent<TweenRotation>().enabled = true;

		 yield return new WaitForSeconds(0.3f);
		gameObject.GetComponent<TweenRotation>().enabled = false;

		coll.GetComponent<Image>().enabled = true;

		yield return new WaitForSeconds(0.2f);

		gameObject.transform.SetParent(bottom_tray.transform);

		// Counts 1 to 4 re-arm the needle for the next drag; the fifth hit (sewCount 5) starts
		// NeedleMoveBack instead.
		if(sewCount <5){
			gameObject.tag = "Move";
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
		}
		else {
			StartCoroutine(NeedleMoveBack());
			
		}

	}


		IEnumerator NeedleMoveBack(){
			yield return new WaitForSeconds(0.5f);
			_sc.particlesEffect();

			gameObject.transform.SetParent(bottom_tray.transform);

			iTween.MoveTo(gameObject, iTween.Hash(
			"position",returnPosition, "time", 0.25, "islocal", true));

			// Waits just past the 0.25 s return tween before hiding the needle.
			yield return new WaitForSeconds(0.26f);

			gameObject.GetComponent<Image>().enabled= false;

			_manager.EnableTool(6);
			
			}

	

	public void BeginDrag(){

		if(gameObject.tag != "Untagged"){
			canMove = true;

			gameObject.GetComponent<Image>().enabled = true;

			gameObject.GetComponent<TweenScale>().enabled = false;

			// Expects stitchHints to hold at least five entries.
			for( int i =0; i <5; i++){
				stitchHints[i].SetActive(true);
			}

			// Removes any running iTween so it does not fight the pointer.
			DestroyImmediate(GetComponent<iTween>());

		}

	
	}

	public void Drag () {

		if(gameObject.tag != "Untagged"  && canMove){
			gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

		}
	}
	public void EndDrag () {

		if(gameObject.tag != "Untagged"){
			iTween.MoveTo(gameObject, iTween.Hash( 
				"position", returnPosition, "time", 0.25, "islocal", true));
			
			// Runs 0.26 s later, just after the 0.25 s return tween ends.
			Invoke("ChangeImages", 0.26f);


			// Restores the tray tag, which a stitch hit clears.
			bottom_tray.tag = "Move";

			for( int i =0; i <5; i++){
				stitchHints[i].SetActive(false);
			}
		}
	}

	void ChangeImages () {
		tray_img.enabled = true;
		gameObject.GetComponent<Image>().enabled = false;

	}
}
