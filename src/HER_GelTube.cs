/*
 * Implements a draggable gel tube that is applied to dirt objects. While canMove is true,
 * pointer-down swaps the stationary visual for the moveable one and shows the hint. ObjectDrag
 * then makes the tube follow the mouse, and pointer-up tweens it back to stationartyPos. Touching
 * an object tagged "_TubeDirt" locks movement, parents the tube to that object and tweens it into
 * a fixed pose. PopE then pulses the tube, sends "EnablePaste" to the dirt, flashes the pressed
 * visual and calls MoveBack. MoveBackE returns the tube home and either re-enables it or, on the
 * third contact, sends "GelDirtRemoved" to manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HER_GelTube : MonoBehaviour {
	SoundController _soundController;
	Image imgOfThis;
	public GameObject stationaryParent;
	public bool canMove;
	public Vector3 stationartyPos;
	public GameObject stationaryGO, moveableGO;
	BoxCollider2D _boxCollider2D;
	public GameObject hintParent;
	TweenScale _tweenScale;
	public GameObject manager;
	bool isBegin;
	public GameObject simpleMoveable, pressedMoveable;

	GameObject otherGO;
	/// <summary>
	/// Counts "_TubeDirt" contacts; MoveBackE compares it with 3 to choose between re-enabling the
	/// tube and reporting completion.
	/// </summary>
	int count;

	// Use this for initialization
	void Start () {
		_soundController = FindObjectOfType<SoundController> ();
		_boxCollider2D = GetComponent<BoxCollider2D>();
		imgOfThis = GetComponent<Image>();
		_tweenScale = GetComponent<TweenScale>();
	}

	void NextPipe() {
		_tweenScale.enabled = true;
		canMove = true;
	}

	// Update is called once per frame
	void Update () {

	}

	public void ObjectPointerDown() {
		if (canMove) {
			// ObjectDrag moves the tube only once this is set, so a drag that does not start with
			// a valid pointer-down is ignored.
			isBegin = true;
			_tweenScale.enabled = false;
			hintParent.SetActive(true);
			iTween.ScaleTo(gameObject, iTween.Hash (
				"scale", new Vector3 (1f, 1f, 1f),
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			stationaryGO.SetActive (false);
			moveableGO.SetActive (true);
			// Moving the parent to the end of its sibling list draws it above its siblings in the
			// UI while it is dragged.
			transform.parent.SetAsLastSibling ();
		}
	}

	public void ObjectPointerUp() {
		if (canMove) {
			hintParent.SetActive(false);
			iTween.ScaleTo(gameObject, iTween.Hash (
				"scale", new Vector3 (1f, 1f, 1f),
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			_tweenScale.enabled = true;
			iTween.MoveTo(gameObject, iTween.Hash (
				"position", stationartyPos,
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			stationaryGO.SetActive (true);
			moveableGO.SetActive (false);
		}
	}

	public void ObjectDrag() {
		if (canMove && isBegin) {
			// The z of 10 gives ScreenToWorldPoint a depth in front of the camera; only the mouse
			// x and y come from input.
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));

		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "_TubeDirt") {
			// Disabling both colliders makes this contact fire once, and that dirt cannot be hit
			// again.
			_boxCollider2D.enabled = false;
			other.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			otherGO = other.gameObject;
			canMove = false;
			count++;
			// Reparenting before the local tweens makes (-50, 67, 0) and the 248.4 degree rotation
			// relative to the dirt object.
			transform.parent = other.transform;
			iTween.MoveTo(gameObject, iTween.Hash (
				"position", new Vector3(-50, 67, 0),
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			iTween.RotateTo(gameObject, iTween.Hash (
				"rotation", new Vector3(0, 0, 248.4f),
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			StartCoroutine (PopE ());
		}
	}

	IEnumerator PopE() {
		// Waits out the 0.3 second move and rotate tweens before the pulse starts.
		yield return new WaitForSeconds (0.3f);
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", new Vector3(1.2f, 1.2f, 1.2f),
			"time", 0.15f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		// Each 0.13 second wait is shorter than the 0.15 second scale tween, so the next step
		// begins just before the previous tween ends.
		yield return new WaitForSeconds (0.13f);
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", new Vector3(1f, 1f, 1f),
			"time", 0.15f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.13f);
		// otherGO was set in OnTriggerEnter2D before this coroutine started, so the message goes
		// to the dirt that was just touched.
		otherGO.SendMessage ("EnablePaste");
		simpleMoveable.SetActive (false);
		pressedMoveable.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		simpleMoveable.SetActive (true);
		pressedMoveable.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		MoveBack ();
	}

	public void MoveBack() {
		canMove = false;
		StartCoroutine (MoveBackE ());
	}

	IEnumerator MoveBackE() {
		// Reparenting first makes the local target stationartyPos relative to stationaryParent
		// again.
		transform.parent = stationaryParent.transform;
		iTween.RotateTo(gameObject, iTween.Hash (
			"rotation", new Vector3 (0, 0, 0),
			"time", 0.3f, 
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", stationartyPos,
			"time", 0.3f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		stationaryGO.SetActive (true);
		moveableGO.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		// Example: after the first and second contacts count is 1 and then 2, so the tube becomes
		// draggable again with its collider on. After the third, count is 3, manager is notified,
		// and canMove stays false as MoveBack left it.
		if (count < 3) {
			canMove = true;
			_boxCollider2D.enabled = true;
		} else {
			manager.SendMessage ("GelDirtRemoved");
		}
	}
}
