/*
 * On touching an object named glass or nail, the tweezer halves close and the target and its hint
 * are hidden. HandTray slides in, the matching child of objects is shown and scrolling stops. The
 * tag then moves to the first child, and Update makes the tweezers follow the pointer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweezerCollision : MonoBehaviour
{
		public GameObject objects;
		public GameObject tweezerBack;
		public GameObject tweezerFront;
		Vector3 mousePosition;
		public ScrollRect myScroll;
		float moveSpeed = 0.05f;
	// Use this for initialization
		void Start ()
		{

		}
	
		void OnTriggerEnter2D (Collider2D collider)
		{
				if (collider.name == "glass" || collider.name == "nail") {
						SoundController._SC.PlayPlierCutSound ();
						gameObject.tag = "Untagged";
						// Giving the child the tag and the collider switches from picking up to
						// carrying; Update checks that child's tag.
						transform.GetChild (0).gameObject.tag = "MoveTool";
						transform.GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						GetComponent<BoxCollider2D> ().enabled = false; 

						collider.enabled = false;
						collider.gameObject.SetActive (false);
						collider.transform.parent.FindChild ("hint").GetComponent<Image> ().enabled = false;

						iTween.RotateTo (tweezerBack, iTween.Hash ("z", -7, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));
						iTween.RotateTo (tweezerFront, iTween.Hash ("z", 7, "time", 0.05f, "islocal", true, "easetype", iTween.EaseType.linear));
						HandTray.instance.TrayIn ();

						if (collider.name == "glass") {
								// Glass shows child 0 of objects and nail shows child 1, so their
								// order in the hierarchy matters.
								objects.transform.GetChild (0).gameObject.SetActive (true);

						} else {
								objects.transform.GetChild (1).gameObject.SetActive (true);
						}
						myScroll.enabled = false;
			
			
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (transform.GetChild (0).gameObject.tag == "MoveTool") {
						mousePosition = Input.mousePosition;          
						mousePosition = Camera.main.ScreenToWorldPoint (mousePosition);
						// z is forced to 10 after the conversion; only x and y follow the pointer.
						gameObject.transform.position = new Vector3 (mousePosition.x, mousePosition.y, 10);


				}
	
		}
}
