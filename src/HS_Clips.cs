/*
 * Handles dragging the clip tool. Rather than moving itself, it moves its first child across the
 * screen while the eleven clip hints are shown. When the drag ends, it tweens that child back to
 * returnPosition and restores the tray image. An object tagged "Untagged" ignores all three drag
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
public class HS_Clips : MonoBehaviour {
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;

	public Vector3 returnPosition;

	public GameObject[] clip_hints;
	// Use this for initialization
	void Start () {
		tray_img = gameObject.GetComponent<Image> ();
		moving_tool = gameObject.transform.GetChild (0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
	}

	public void BeginDrag ()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.GetComponent<TweenScale> ().enabled = false;
			moving_tool.GetComponent<Image> ().enabled = true;
			for (int i = 0; i < 11; i++) {
				clip_hints [i].SetActive (true);
			}
		}
	}

	public void Drag ()
	{
		if (gameObject.tag != "Untagged") {
			// Depth 10 is the distance from the camera used to turn the mouse position into a
			// world point.
			moving_tool.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
		}
	}

	public void EndDrag ()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.GetComponent<TweenScale> ().enabled = true;
			iTween.MoveTo (moving_tool, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.21f);
			for (int i = 0; i < 11; i++) {
				clip_hints [i].SetActive (false);
			}
		}
	}

	void ChangeImages ()
	{
		tray_img.enabled = true;
		moving_tool.GetComponent<Image> ().enabled = false;
	}
}
