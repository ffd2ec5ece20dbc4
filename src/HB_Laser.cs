/*
 * Runs a laser tool that must rest on each target for 3 seconds. While isCollided is set, Update
 * counts timer down and LaserBlinkAnimE flickers the beam. OnTriggerExit2D clears the flag but
 * leaves timer as it is, so contact time already spent still counts. When timer runs out the
 * target shrinks away and timer returns to 3. Once collision_no reaches the popup's laser_coll,
 * the tool is locked and LaserBack hands over to HB_Manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HB_Laser : MonoBehaviour
{
		GameObject bottom_tray;
		Image tray_img;
		GameObject moving_tool;
		public Vector3 returnPosition;

		bool isCollided;
		HB_Manager _toolsManager;
		Image beam;
		public GameObject[] laser_hints;
		int total_collisions;
		int collision_no;
		SoundController _sc;
		/// <summary>
		/// Seconds of contact still needed on the current target.
		/// </summary>
		float timer = 3f;

		// Use this for initialization
		void Start ()
		{
				tray_img = gameObject.GetComponent<Image> ();
				moving_tool = gameObject.transform.GetChild (0).gameObject;
				bottom_tray = gameObject.transform.parent.gameObject;
				_toolsManager = FindObjectOfType<HB_Manager> ();
				beam = moving_tool.transform.GetChild (0).GetComponent<Image> ();
				_sc = FindObjectOfType<SoundController>();
		}

		void Update ()
		{
				// Example: at 60 frames per second, about 180 frames of contact bring timer from 3
				// to 0.
				if (isCollided) {
						timer -= Time.deltaTime;
				}
		}

		void OnTriggerStay2D (Collider2D collider)
		{
				if (collider.tag == "LaserColliderTag") {
						isCollided = true;
						StartCoroutine (LaserBlinkAnimE ());
						_sc.PlayLaserSound ();
						if (timer <= 0) {
								_sc.StopLaserSound ();
								_sc.particlesEffect ();
								collision_no++;
								// The count comes from HB_PopupInfo on the target's grandparent.
								total_collisions = collider.transform.parent.parent.GetComponent<HB_PopupInfo> ().laser_coll;

								// Disabling the collider and hiding the child image keep the same
								// target from counting twice.
								collider.GetComponent<BoxCollider2D> ().enabled = false;

								iTween.ScaleTo (collider.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
								isCollided = false;
								timer = 3f;
			
			
								collider.transform.GetChild (0).GetComponent<Image> ().enabled = false;

			
								if (total_collisions == collision_no) {
										// Untagging blocks the drag handlers during the 0.3 s wait
										// before LaserBack.
										gameObject.tag = "Untagged";
										Invoke ("LaserBack", 0.3f);
								}
			
						}
				}
		}

		void OnTriggerExit2D (Collider2D collider)
		{

				if (collider.tag == "LaserColliderTag") {

						isCollided = false;
						_sc.StopLaserSound ();
				}
			
		}

		IEnumerator LaserBlinkAnimE ()
		{

				// Toggles the beam every 0.1 s; once isCollided turns false the loop ends after
				// its cycle with the beam enabled.
				while (isCollided) {
						beam.enabled = false;
						yield return new WaitForSeconds (0.1f);
						beam.enabled = true;
						yield return new WaitForSeconds (0.1f);
			
				}
		}

		void LaserBack ()
		{
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 0.25f, "islocal", true));
				Invoke ("ChangeImages", 0.25f);
				// EnableTool runs 0.1 s later and brings out the next tool while this one leaves.
				_toolsManager.ToolBack (gameObject);
				_toolsManager.Invoke ("EnableTool", 0.1f);
		}

		public void BeginDrag ()
		{
				if (gameObject.tag != "Untagged") {
						gameObject.GetComponent<TweenScale> ().enabled = false;
						tray_img.enabled = false;
						moving_tool.SetActive (true);
						gameObject.GetComponent<TweenScale> ().enabled = false;
						// While dragged, the laser is 1.4 times size and turned 90 degrees;
						// EndDrag turns it back to 0.
						gameObject.transform.localScale = new Vector3 (1.4f, 1.4f, 1.4f);
						iTween.RotateTo (gameObject, iTween.Hash ("z", 90, "time", 0.25f, "islocal", true));
						for (int i = 0; i < 2; i++) {
								laser_hints [i].SetActive (true);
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
						iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", 0.25f, "islocal", true));
						Invoke ("ChangeImages", 0.21f);
						for (int i = 0; i < 2; i++) {
								laser_hints [i].SetActive (false);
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
