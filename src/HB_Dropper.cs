/*
 * Runs a dropper tool that is dragged out of its tray, snaps onto a spot it touches, and plays a
 * drip when pressed. The GameObject tag is the shared state: "Untagged" blocks every drag handler
 * while the dropper sits on a spot or animates, and moving_tool's tag gates DropperPress. After
 * the second drip DropperBack sends the tool off through HB_Manager and closes the popup through
 * HB_Artery. Before that, it re-tags the dropper so it can go to another spot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HB_Dropper : MonoBehaviour
{
		GameObject bottom_tray;
		Image tray_img;
		GameObject moving_tool;
		public Vector3 returnPosition;
		HB_Manager _toolsManager;
		GameObject dropper_pressed;
		GameObject drop;
		/// <summary>
		/// Counts spots dropped on so far; DropperBack ends the tool's turn when it reaches 2.
		/// </summary>
		int collision_no;
		HB_Artery _artery;
		public GameObject[] dropper_hints;
		SoundController _sc;
		Image spot_img;
		// Use this for initialization
		void Start ()
		{
				tray_img = gameObject.GetComponent<Image> ();
				moving_tool = gameObject.transform.GetChild (0).gameObject;
				bottom_tray = gameObject.transform.parent.gameObject;
				_toolsManager = FindObjectOfType<HB_Manager> ();
				dropper_pressed = moving_tool.transform.GetChild (0).gameObject;
				drop = moving_tool.transform.GetChild (1).gameObject;
				_artery = FindObjectOfType<HB_Artery> ();
				_sc = FindObjectOfType<SoundController>();
		}

		void OnTriggerEnter2D (Collider2D collider)
		{
				if (collider.tag == "DropperColliderTag") {
						gameObject.tag = "Untagged";
						// Disabling the spot's collider stops it from triggering again, so each
						// spot counts once.
						collider.GetComponent<BoxCollider2D> ().enabled = false;
						// Parenting to the spot makes the local move below land at (60, 150)
						// relative to it, and the dropper stays there until DropperBack.
						gameObject.transform.parent = collider.transform;

						iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (60, 150, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
						moving_tool.tag = "MoveToolTag";	

						spot_img = collider.GetComponent<Image> ();
						collision_no++;
						collider.transform.GetChild (0).GetComponent<Image> ().enabled = false;
						
				}
		}

		public void DropperPress ()
		{
				// The first press clears moving_tool's tag, so more presses do nothing until the
				// dropper lands on the next spot.
				if (moving_tool.tag != "Untagged") {
						moving_tool.tag = "Untagged";
						dropper_pressed.GetComponent<Image> ().enabled = true;
						moving_tool.GetComponent<Image> ().enabled = false;
						StartCoroutine (DropperAnimation ());
						_sc.PlayCollisionSound ();
				}

		}

		public void DropperUnpress ()
		{
				dropper_pressed.GetComponent<Image> ().enabled = false;
				moving_tool.GetComponent<Image> ().enabled = true;
		}

		/// <summary>
		/// Timeline: the drop grows for 0.2 s, falls to local y -150 in 0.2 s, then starts a 0.5 s
		/// fade; 0.2 s into that fade the spot starts fading and DropperBack runs.
		/// </summary>
		IEnumerator DropperAnimation ()
		{
				iTween.ScaleTo (drop, iTween.Hash ("scale", Vector3.one, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				yield return new WaitForSeconds (0.2f);
				iTween.MoveTo (drop, iTween.Hash ("y", -150, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				yield return new WaitForSeconds (0.21f);
				drop.GetComponent<Image> ().CrossFadeAlpha (0f, 0.5f, false);
				yield return new WaitForSeconds (0.2f);
				spot_img.CrossFadeAlpha (0f, 0.5f, false);
				DropperBack ();
		
				
		}

		void DropperBack ()
		{
				_sc.particlesEffect ();
				// Reparenting to the tray first makes local zero the tray's origin for the return
				// move.
				gameObject.transform.parent = bottom_tray.transform;
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 0.25f, "islocal", true));
				Invoke ("ChangeImages", 0.25f);
				drop.transform.localScale = Vector3.zero;
				// Restores the drop's start place and alpha for the next drip; scale 0 hides it until then.
				drop.transform.localPosition = new Vector3 (-54f, -74f, 0);
				drop.GetComponent<Image> ().CrossFadeAlpha (1f, 0f, false);
				// Only the second drip finishes the tool, and PopupBack runs 0.5 s later; after
				// the first drip the restored tag re-enables dragging.
				if (collision_no == 2) {
						_toolsManager.ToolBack (gameObject);
						_artery.Invoke ("PopupBack",0.5f);
				} else {
						gameObject.tag = "MoveToolTag";
				}
		}

		public void BeginDrag ()
		{
				if (gameObject.tag != "Untagged") {
						gameObject.GetComponent<TweenScale> ().enabled = false;
						tray_img.enabled = false;
						moving_tool.SetActive (true);
						gameObject.GetComponent<TweenScale> ().enabled = false;
						gameObject.transform.localScale = Vector3.one;
						for (int i = 0; i < 2; i++) {
								dropper_hints [i].SetActive (true);
						}
				}
		}

		public void Drag ()
		{
	
				if (gameObject.tag != "Untagged") {
						// The z of 10 gives ScreenToWorldPoint a distance from the camera, so the
						// tool follows the pointer on a plane 10 units out.
						gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
				}
		}

		public void EndDrag ()
		{
				if (gameObject.tag != "Untagged") {
						gameObject.GetComponent<TweenScale> ().enabled = true;

						
						iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
						// ChangeImages restores the tray image at 0.21 s, just before the 0.25 s
						// return move ends.
						Invoke ("ChangeImages", 0.21f);
						for (int i = 0; i < 2; i++) {
								dropper_hints [i].SetActive (false);
						}
				}
		}

		void ChangeImages ()
		{
				tray_img.enabled = true;
				moving_tool.SetActive (false);
				gameObject.GetComponent<TweenScale> ().enabled = true;
		}
}
