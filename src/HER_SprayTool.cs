/*
 * Implements a spray can that is dragged onto objects tagged "_SprayDirt", with pointer handling
 * like the other tools. On contact the can locks, parents itself to the dirt and takes a pose
 * chosen by the dirt's name. PopE then tells the dirt to hide its hint, pulses the can, sprays
 * three times with particles and sound, rotates the can back, tells the dirt to fade and calls
 * MoveBack. MoveBackE returns the can home and re-enables it until two dirts are done, then sends
 * "SprayDirtRemoved" to manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HER_SprayTool : MonoBehaviour {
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
	/// Counts the dirts sprayed; MoveBackE compares it with 2.
	/// </summary>
	int count;
	public GameObject particle;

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
			isBegin = true;
			_tweenScale.enabled = false;
			hintParent.SetActive (true);
			iTween.ScaleTo(gameObject, iTween.Hash (
				"scale", new Vector3 (1f, 1f, 1f),
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			stationaryGO.SetActive (false);
			moveableGO.SetActive (true);
		}
	}

	public void ObjectPointerUp() {
		if (canMove) {
			hintParent.SetActive (false);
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
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));

		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "_SprayDirt") {
			_boxCollider2D.enabled = false;
			// Disabling both colliders makes each dirt trigger only once.
			other.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			otherGO = other.gameObject;
			canMove = false;
			count++;
			gameObject.transform.parent = other.transform;
			// A dirt with any other name is still counted and sprayed, but the can gets no pose
			// tween.
			if (other.gameObject.name == "spray1") {
				iTween.MoveTo (gameObject, iTween.Hash (
					"position", new Vector3 (168, -72, 0),
					"time", 0.3f,
					"islocal", true,
					"easetype", iTween.EaseType.linear));
				iTween.RotateTo (gameObject, iTween.Hash (
					"z", 30,
					"time", 0.3f,
					"islocal", true,
					"easetype", iTween.EaseType.linear));
				transform.localEulerAngles = new Vector3 (0, 0, 0);
			} else if (other.gameObject.name == "spray2") {
				iTween.MoveTo (gameObject, iTween.Hash (
					"position", new Vector3 (-155, -60, 0),
					"time", 0.3f,
					"islocal", true,
					"easetype", iTween.EaseType.linear));
				// A y of 180 mirrors the can so it faces the other way for this dirt; it is set
				// before the z tween starts.
				transform.localEulerAngles = new Vector3 (0, 180, 0);
				iTween.RotateTo (gameObject, iTween.Hash (
					"z", 30,
					"time", 0.3f,
					"islocal", true,
					"easetype", iTween.EaseType.linear));
			}
			StartCoroutine (PopE ());

		}
	}

	IEnumerator PopE() {
		// otherGO is assigned just before this coroutine starts, so the message reaches the
		// current dirt.
		otherGO.SendMessage ("HintRemoved");
		yield return new WaitForSeconds (0.3f);
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", new Vector3(1.2f, 1.2f, 1.2f),
			"time", 0.15f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.13f);
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", new Vector3(1f, 1f, 1f),
			"time", 0.15f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.13f);

		// Three puffs, each 0.2 seconds pressed and 0.2 seconds released, take 1.2 seconds in
		// total.
		for (int i = 0; i < 3; i++) {
			simpleMoveable.SetActive (false);
			pressedMoveable.SetActive (true);
			particle.GetComponent<ParticleSystem> ().Play ();
			// The sound goes through the static SoundController._SC rather than the
			// _soundController field.
			SoundController._SC.PlaySpray ();
			yield return new WaitForSeconds (0.2f);
			simpleMoveable.SetActive (true);
			pressedMoveable.SetActive (false);
			yield return new WaitForSeconds (0.2f);
		}
		iTween.RotateTo(gameObject, iTween.Hash (
			"z", 0f,
			"time", 0.3f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		// The dirt starts its one second fade as the can leaves, and its particles follow the
		// fade.
		otherGO.SendMessage ("ImageFadeOut");
		MoveBack ();

	}

	public void MoveBack() {
		canMove = false;
		StartCoroutine (MoveBackE ());
	}

	IEnumerator MoveBackE() {
		yield return new WaitForSeconds (0.5f);
		transform.parent = stationaryParent.transform;
		// Clears the y flip used for "spray2" and any leftover z rotation before the can moves
		// home.
		transform.localEulerAngles = new Vector3 (0, 0, 0);
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", stationartyPos,
			"time", 0.3f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.3f);
		stationaryGO.SetActive (true);
		moveableGO.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		// Example: after the first dirt count is 1, and the can is re-enabled after an extra 0.5
		// seconds, with isBegin cleared so a new pointer-down is needed. After the second dirt
		// count is 2, manager is notified and the can stays locked.
		if (count < 2) {
			yield return new WaitForSeconds (0.5f);
			canMove = true;
			isBegin = false;
			_boxCollider2D.enabled = true;
		} else {
			manager.SendMessage ("SprayDirtRemoved");
		}
	}

}
