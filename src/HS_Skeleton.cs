/*
 * Handles a draggable piece that moves between a hand tray and a cut in the body. Dropping it on
 * the object named Handtray parks it, scaled down, on the tray, starts the tray's TrayBack
 * coroutine, hides plier_colliders and hides the piece after five seconds. Dropping it on
 * SkeletonCut sets it back in place at full scale and shows plier_colliders again. Both paths
 * clear the tag, which ends dragging, and ask HS_Tools to enable another tool.
 */
using UnityEngine;

public class HS_Skeleton : MonoBehaviour 
{
	HS_Handtray _tray;
	HS_Tools _manager;

	public GameObject plier_colliders;

	/// <summary>
	/// The local position and z angle are saved in BeginDrag so EndDrag can tween back to them.
	/// </summary>
	Vector3 returnPosition;
	float returnRotation;
	/// <summary>
	/// Drag does nothing until a BeginDrag has passed the tag check.
	/// </summary>
	bool canMove;

	SoundController _sc;

	void Start()
	{
		_manager = FindObjectOfType<HS_Tools> ();
		_tray = FindObjectOfType<HS_Handtray> ();
		_sc = FindObjectOfType<SoundController> ();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name == "Handtray") {
			gameObject.tag = "Untagged";
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (0.75f, 0.75f, 0.75f), "time", 0.6f, "islocal", true));
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-45f, 164f, 0f), "time", 0.6f, "islocal", true));
			iTween.RotateTo (gameObject, iTween.Hash ("z", 295, "time", 0.6f, "islocal", true));
			// _tray is replaced with the tray that was hit, so the SkeletonCut branch later sends
			// TrayBack to that same tray.
			_tray = collider.GetComponent<HS_Handtray> ();
			// The tray's coroutine is started by name with a delay argument, so it keeps running
			// on the tray's own component.
			_tray.StartCoroutine ("TrayBack", 0.7f);
			_manager.EnableTool (5);
			Invoke ("HideSkeletonOnTray", 5f);
			plier_colliders.SetActive (false);

			_sc.PlayMetalSound ();
		}

		else if(collider.name == "SkeletonCut")
		{
			print ("Skeleton Back Collision");
			gameObject.tag = "Untagged";
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (1f, 1f, 1f), "time", 0.6f, "islocal", true));
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-3f, -5f, 0f), "time", 0.6f, "islocal", true));
			iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", 0.6f, "islocal", true));
			_tray.StartCoroutine ("TrayBack", 0.5f);
			_manager.EnableTool (10);
			plier_colliders.SetActive (true);
		}
	}

	void HideSkeletonOnTray()
	{
		gameObject.SetActive (false);
	}

	public void BeginDrag()
	{
		if (gameObject.tag != "Untagged") {
			returnPosition = gameObject.transform.localPosition;
			returnRotation = gameObject.transform.localRotation.eulerAngles.z;
			print ("Rotation" + returnRotation);
			// The piece turns upright to 0 degrees while held, and EndDrag turns it back to the
			// saved angle.
			iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", 0.25f, "islocal", true));
			canMove = true;
		}
	}

	public void Drag()
	{
		if (gameObject.tag != "Untagged" && canMove) {
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void EndDrag()
	{
		if (gameObject.tag != "Untagged") {
			iTween.RotateTo (gameObject, iTween.Hash ("z", returnRotation, "time", 0.25f, "islocal", true));
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25f, "islocal", true));
		}
	}
}
