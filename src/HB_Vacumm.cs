/*
 * Runs a vacuum tool that is held on targets until a timer runs out, then sucks each one in.
 * OnTriggerStay2D starts the countdown and a rotation tween on the target; leaving early stops
 * both. On each completion the tool is untagged, which locks the drag handlers. SuckerAnimation
 * then either re-tags it, or calls VaccumBack to hand over to HB_Manager once collision_no matches
 * the popup's sucker_coll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HB_Vacumm : MonoBehaviour
{
		GameObject bottom_tray;
		Image tray_img;
		GameObject moving_tool;
		public Vector3 returnPosition;
		GameObject sucker_bulge;

		bool isStartTimer;
		int collision_no, total_collisions;
		HB_Manager _toolsManager;
		public GameObject[] vacumm_hints;
		SoundController _sc;
		/// <summary>
		/// Seconds of contact still needed: 3 after a completion, 5 after leaving a target early.
		/// </summary>
		float timer = 3f;
		// Use this for initialization
		void Start ()
		{
				tray_img = gameObject.GetComponent<Image> ();
				moving_tool = gameObject.transform.GetChild (0).gameObject;
				bottom_tray = gameObject.transform.parent.gameObject;
				sucker_bulge = moving_tool.transform.GetChild (1).gameObject;
				_toolsManager = FindObjectOfType<HB_Manager> ();
				_sc = FindObjectOfType<SoundController>();
		}

		void Update ()
		{
				if (isStartTimer) {
						timer -= Time.deltaTime;
				}
		}

		void OnTriggerStay2D (Collider2D collider)
		{
				if (collider.tag == "VaccumColliderTag") {

						isStartTimer = true;
						collider.GetComponent<TweenRotation> ().enabled = true;

						if (timer <= 0) {
								// The count comes from HB_PopupInfo on the target's grandparent.
								total_collisions = collider.transform.parent.parent.GetComponent<HB_PopupInfo> ().sucker_coll;
								collision_no++;
								isStartTimer = false;
								timer = 3f;
				
								collider.GetComponent<BoxCollider2D> ().enabled = false;
								collider.GetComponent<TweenRotation> ().enabled = false;
								// As a child of the vacuum the target moves with it; as first
								// sibling it draws behind the vacuum's other children.
								collider.transform.parent = gameObject.transform;
								collider.transform.SetAsFirstSibling ();
				
								gameObject.tag = "Untagged";
								collider.transform.GetChild (0).GetComponent<Image> ().enabled = false;
				
								StartCoroutine (SuckerAnimation (collider.gameObject));
				
								_sc.particlesEffect ();
						}
				}
		}

		/// <summary>
		/// Timeline: the target shrinks while moving to local (-100, 250) over 0.2 s. At 0.1 s the
		/// bulge grows for 0.3 s, then travels to local y -800 over 0.5 s. At 1.0 s it is reset to
		/// scale 0 at (-8, -100) for the next target.
		/// </summary>
		IEnumerator SuckerAnimation (GameObject collider)
		{
				iTween.ScaleTo (collider, iTween.Hash ("scale", Vector3.zero, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				iTween.MoveTo (collider, iTween.Hash ("position", new Vector3 (-100, 250, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));


				yield return new WaitForSeconds (0.1f);

				iTween.ScaleTo (sucker_bulge, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
				yield return new WaitForSeconds (0.3f);

				iTween.MoveTo (sucker_bulge, iTween.Hash ("position", new Vector3 (-8f, -800f, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
				yield return new WaitForSeconds (0.6f);

				sucker_bulge.transform.localScale = Vector3.zero;
				sucker_bulge.transform.localPosition = new Vector3 (-8f, -100f, 0);


				
				// Example: with sucker_coll 3, the first two targets re-tag the tool and the third
				// sends it back.
				if (collision_no == total_collisions) {
						VaccumBack ();
				} else {
						this.gameObject.tag = "MoveToolTag";
				}
		}

		void VaccumBack ()
		{
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 0.25f, "islocal", true));
				Invoke ("ChangeImages", 0.25f);
				_toolsManager.ToolBack (gameObject);
				_toolsManager.Invoke ("EnableTool", 0.1f);
		}

		void OnTriggerExit2D (Collider2D collider)
		{
		
				// Only an unfinished hold is reset; after a completion isStartTimer is already
				// false, so timer stays at 3.
				if (collider.tag == "VaccumColliderTag" && isStartTimer) {
						collider.GetComponent<TweenRotation> ().enabled = false;
						isStartTimer = false;
						timer = 5f;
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
								vacumm_hints [i].SetActive (true);
						}
				}
	
		}

		public void Drag ()
		{

				if (gameObject.tag != "Untagged") {
						gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
				}
		}

		public void EndDrag ()
		{
				if (gameObject.tag != "Untagged") {
						gameObject.GetComponent<TweenScale> ().enabled = true;
			
						iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
						Invoke ("ChangeImages", 0.21f);
			
						for (int i = 0; i < 2; i++) {
								vacumm_hints [i].SetActive (false);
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
