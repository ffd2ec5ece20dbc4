/*
 * A collider on the tweezers that acts when it reaches an object named "tray". It closes both
 * tweezer halves and moves the carried item onto the tray: child 0 if that is active, otherwise
 * child 1. It then sends the tray out and counts the item. After totalCollisions items it returns
 * the parent tool and unlocks the next tool. Every drop turns myScroll back on.
 */
using UnityEngine;
using UnityEngine.UI;
public class MovingTweezerCollision : MonoBehaviour {

	public Transform tweezerObjects;
	public GameObject tweezerFront,tweezerBack;
	public int collisionNo, totalCollisions;
	public ScrollRect myScroll;
	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "tray") {
			SoundController._SC.PlayMetalSound ();
			GetComponent<BoxCollider2D> ().enabled = false;
			// Control passes back to the parent tool: its collider and "MoveTool" tag are restored
			// so it can be dragged again, while this collider is turned off.
			gameObject.transform.parent.GetComponent<BoxCollider2D> ().enabled = true;
			gameObject.transform.parent.tag = "MoveTool";


			gameObject.tag = "Untagged";

			iTween.RotateTo (tweezerBack, iTween.Hash ( "z", 0, "time", 0.1f, "islocal", true,"easetype",iTween.EaseType.linear));
			iTween.RotateTo (tweezerFront, iTween.Hash ( "z", 0, "time", 0.1f, "islocal", true,"easetype",iTween.EaseType.linear));

			// Turning off the tray's collider means each tray takes only one drop.
			collider.enabled = false;

			if (tweezerObjects.GetChild (0).gameObject.activeSelf) {
				collider.transform.GetChild (0).gameObject.SetActive (true);
				tweezerObjects.GetChild (0).gameObject.SetActive (false);
			} else {
				collider.transform.GetChild (1).gameObject.SetActive (true);
				tweezerObjects.GetChild (1).gameObject.SetActive (false);
			}

			HandTray.instance.TrayOut ();
			collisionNo++;
			ToolBar.instance.FillBar (collisionNo);

			if (collisionNo == totalCollisions) {
				SoundController._SC.particlesEffect ();
				// Untagging the parent stops it from being dragged while MoveBack returns it.
				gameObject.transform.parent.tag = "Untagged";
				gameObject.transform.parent.GetComponent<MoveTool> ().Invoke ("MoveBack", 0.5f);
				G1_Manager.instance.Invoke ("EnableTool", 0.5f);
			}

			myScroll.enabled = true;
		}
	}
}
