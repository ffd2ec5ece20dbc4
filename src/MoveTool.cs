/*
 * Drag behaviour shared by the tools. BeingDrag swaps the tool's Image for its first child, brings
 * it to the front, stops its pulse tween and shows the hint images. Drag follows the pointer, and
 * EndDrag tweens the tool back to returnPosition and endRot. ChangeImages runs from the return
 * tween's oncomplete or from MoveBack, restores the image and sibling order, and allows a new drag
 * 0.1 s later. Collision scripts use the "Untagged" tag, canBegin and MoveBack to pause, resume or
 * finish a tool.
 */
using UnityEngine;
using System.Collections;

public class MoveTool : MonoBehaviour {

	public Vector3 returnPosition;
	public float beginRot, endRot;
	public int totalCollisions;


	private GameObject movingTool;
	private Transform toolParent;
	/// <summary>
	/// The sibling index from Start is reapplied by ChangeImages once the tool is back under
	/// toolParent.
	/// </summary>
	private int childNo;

	public UnityEngine.UI.Image[] hints;
	/// <summary>
	/// isFirstTime makes ResetHints run only on the first drag.
	/// </summary>
	private bool isFirstTime, isShowHints;

	public bool canBegin, canDrag;
	// Use this for initialization
	void Start () {
		toolParent = gameObject.transform.parent;
		movingTool = gameObject.transform.GetChild(0).gameObject;

		childNo = gameObject.transform.GetSiblingIndex ();

		isShowHints = true;

		canBegin = true;
	}

	public void BeingDrag(){
		if (gameObject.tag != "Untagged" && canBegin) {

			// canBegin stays false until ChangeImages leads to EnableTool, so a press during a
			// drag or a return is ignored.
			canBegin = false;

			movingTool.SetActive (true);
			GetComponent<UnityEngine.UI.Image> ().enabled = false;
			iTween.RotateTo(gameObject,iTween.Hash("z", beginRot, "time", 0.5, "easetype", iTween.EaseType.easeOutBack));

			gameObject.transform.parent.SetAsLastSibling ();
			GetComponent<BoxCollider2D> ().enabled = true;
			// Removing the iTween component stops the pulse loop from G1_Manager.EnableTool at
			// once, before the rotate tween added above it runs.
			DestroyImmediate (gameObject.GetComponent<iTween>());


			if (!isFirstTime) {
				ResetHints ();
				isFirstTime = true;
			}

			ShowHints ();
			isShowHints = false;
			canDrag = true;


		}

	}

	public void Drag (){
		if (gameObject.tag != "Untagged" && canDrag) {
			// The z of 10 is the distance from the camera that ScreenToWorldPoint uses to place
			// the tool under the pointer.
			gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));
		}
	}

	public void EndDrag() {
		if (gameObject.tag != "Untagged") {

			// Reparenting back to toolParent undoes any reparenting done by a collision script
			// before the tool returns.
			gameObject.transform.parent = toolParent;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 1f, "islocal", true,"easetype",iTween.EaseType.easeOutBack,"oncomplete","ChangeImages"));
			iTween.RotateTo(gameObject,iTween.Hash("z", endRot, "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

			GetComponent<BoxCollider2D> ().enabled = false;

			DisableHints ();
			isShowHints = true;
			canDrag = false;
			movingTool.tag = "Untagged";

		}
	}

	void ChangeImages()
	{
		movingTool.SetActive (false);
		GetComponent<UnityEngine.UI.Image> ().enabled = true;
		gameObject.transform.SetSiblingIndex (childNo);

		Invoke ("EnableTool", 0.1f);
	}

	void EnableTool() {
		canBegin = true;
	}

	public void MoveBack()
	{
		// Untagging first makes a later EndDrag skip its own return tween while MoveBack is in
		// progress.
		gameObject.tag = "Untagged";

		gameObject.transform.parent = toolParent;

		float dist = Vector3.Distance (gameObject.transform.localPosition, returnPosition);

		// A speed of dist/0.8 makes the move take about 0.8 s at any distance: from 400 units away
		// the speed is 500, and 400/500 = 0.8 s.
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "speed", dist/0.8f, "islocal", true,"easetype",iTween.EaseType.easeOutBack));
		iTween.RotateTo(gameObject,iTween.Hash("z", endRot, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

		GetComponent<BoxCollider2D> ().enabled = false;

		Invoke ("ChangeImages", .5f);
	}

	public void ResetHints ()
	{
		for (int i = 0; i < hints.Length; i++) {
			hints [i].enabled = true;
		}
	}

	public void ShowHints ()
	{
		StartCoroutine (ShowHints_E ());
	}

	/// <summary>
	/// This deactivates the hint objects; ShowHints_E reactivates them.
	/// </summary>
	public void DisableHints ()
	{
		for (int i = 0; i < hints.Length; i++) {
			hints [i].gameObject.SetActive (false);
		}

	}

	IEnumerator ShowHints_E() {
		yield return new WaitForSeconds (0.1f);

		for (int i = 0; i < hints.Length; i++) {
			// A duration of 0 sets the hints straight back to full alpha, undoing any earlier
			// fade.
			hints [i].CrossFadeAlpha (1, 0, false);
			hints [i].gameObject.SetActive (true);
		}


	}
}
