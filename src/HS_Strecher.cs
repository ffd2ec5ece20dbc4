/*
 * Tray handler for the two halves of a retractor. Until isLeftDone is true, drags move
 * strecher_left and show its hint; after that, the same drags move strecher_right. On release the
 * active half tweens back to returnPosition and is hidden just before the tween ends.
 * HS_StrecherCollision sets isLeftDone once the left half is placed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HS_Strecher : MonoBehaviour 
{
	GameObject bottom_tray;
	Image tray_img;

	public Vector3 returnPosition;
	public GameObject strecher_left;
	public GameObject strecher_right;
	/// <summary>
	/// Every method uses this flag to choose which half and which hint it acts on.
	/// </summary>
	public bool isLeftDone;

	public GameObject hint_left;
	public GameObject hint_right;

	void Start()
	{
		tray_img = gameObject.GetComponent<Image> ();
		bottom_tray = gameObject.transform.parent.gameObject;
	}

	public void BeginDrag()
	{
		if (gameObject.tag != "Untagged") {

			gameObject.GetComponent<TweenScale> ().enabled = false;
			// The scale is reset after the TweenScale pulse stops, so the tray is at normal size
			// while dragging.
			gameObject.transform.localScale = Vector3.one;

			if (isLeftDone == false) {
				strecher_left.SetActive (true);
				hint_left.SetActive (true);
			} else {
				strecher_right.SetActive (true);
				hint_right.SetActive (true);
			}
		}
	}

	public void Drag()
	{
		if (gameObject.tag != "Untagged") {
			if (isLeftDone == false) {
				strecher_left.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
			} else {
				strecher_right.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
			}
		}
	}

	public void EndDrag()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.GetComponent<TweenScale> ().enabled = true;

			if (isLeftDone == false) {
				iTween.MoveTo (strecher_left, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
				hint_left.SetActive (false);
			} else {
				iTween.MoveTo (strecher_right, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
				hint_right.SetActive (false);
			}

			// 0.21 s falls just inside the 0.25 s return tween, so the half is hidden as it
			// arrives.
			Invoke ("ChangeImages", 0.21f);
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;

		if(isLeftDone == false)
		{
			strecher_left.SetActive (false);
		}
		else
		{
			strecher_right.SetActive (false);
		}
	}
}
