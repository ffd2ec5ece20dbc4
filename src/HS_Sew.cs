/*
 * Lets the player drag a sewing tool out of its tray. While the tool is held, a child object
 * follows the pointer and the hint objects for the current stage are shown. On release the child
 * slides back to returnPosition and is hidden. The turn field picks the stage, and HS_SewCollision
 * sets it to 1 to switch from the four vein_hints to the seven cut_hints.
 */
using UnityEngine;
using UnityEngine.UI;

public class HS_Sew : MonoBehaviour
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;

	public Vector3 returnPosition;

	public GameObject[] vein_hints;
	public GameObject[] cut_hints;
	/// <summary>
	/// A value of 0 shows vein_hints and 1 shows cut_hints; any other value shows no hints.
	/// </summary>
	public int turn;

	void Start()
	{
		tray_img = gameObject.GetComponent<Image> ();
		moving_tool = gameObject.transform.GetChild (0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
	}

	public void BeginDrag()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.GetComponent<TweenScale> ().enabled = false;
			moving_tool.SetActive (true);

			if (turn == 0) {
				for (int i = 0; i < 4; i++) {
					vein_hints [i].SetActive (true);
				}
			}

			if (turn == 1) {
				for (int i = 0; i < 7; i++) {
					cut_hints [i].SetActive (true);
				}
			}
		}
	}

	public void Drag()
	{
		if (gameObject.tag != "Untagged") {
			moving_tool.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void EndDrag()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.GetComponent<TweenScale> ().enabled = true;

			iTween.MoveTo (moving_tool, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			// At 0.21 s this runs just before the 0.25 s return tween ends, so the child is hidden
			// as it reaches the tray.
			Invoke ("ChangeImages", 0.21f);

			if (turn == 0) {
				for (int i = 0; i < 4; i++) {
					vein_hints [i].SetActive (false);
				}
			}

			if (turn == 1) {
				for (int i = 0; i < 7; i++) {
					cut_hints [i].SetActive (false);
				}
			}
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
	}
}
