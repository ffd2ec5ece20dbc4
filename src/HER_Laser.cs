/*
 * Implements a laser tool that is dragged over fat objects, with the same pointer handling as the
 * other tools, gated by canMove. While the laser overlaps a "_HeartFat" collider, LaserAnimE
 * blinks imgLaserOn every 0.1 seconds and the laser sound plays. Leaving the collider stops the
 * blinking and the sound and leaves the image shown. Each FatRemoved call is counted and stops the
 * blinking. On the third call MoveBack tweens the laser home and then sends "FatRemoved" to
 * manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HER_Laser : MonoBehaviour {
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

	public Image imgLaserOn;
	bool isEnter;
	/// <summary>
	/// Holds the running blink coroutine so that OnTriggerExit2D and FatRemoved can stop that
	/// instance.
	/// </summary>
	IEnumerator laserAnim;
	int removeFatCount;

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
			hintParent.SetActive(true);
			iTween.ScaleTo(gameObject, iTween.Hash (
				"scale", new Vector3 (1f, 1f, 1f),
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			stationaryGO.SetActive (false);
			moveableGO.SetActive (true);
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

	public void ObjectBeginDrag() {
	}

	public void ObjectDrag() {
		if (canMove && isBegin) {
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));

		}
	}

	public void ObjectEndDrag() {
		
	}

	IEnumerator LaserAnimE() {
		// The condition is checked once per on-off cycle, so clearing isEnter ends the loop within
		// 0.2 seconds even without StopCoroutine.
		while (isEnter) {

			imgLaserOn.enabled = true;
			yield return new WaitForSeconds (0.1f);
			imgLaserOn.enabled = false;
			yield return new WaitForSeconds (0.1f);

		}
	}


	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "_HeartFat") {
			isEnter = true;
			// The assignment inside the call stores the enumerator that is actually run; each new
			// entry replaces the stored reference.
			StartCoroutine (laserAnim = LaserAnimE ());
			_soundController.PlayLaserSound ();
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.tag == "_HeartFat") {
			isEnter = false;
			StopCoroutine (laserAnim);
			// The image is forced back on because the coroutine may have been stopped during its
			// off half.
			imgLaserOn.enabled = true;
			_soundController.StopLaserSound ();
		}
	}

	IEnumerator PopE() {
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
		MoveBack ();
	}

	void FatRemoved() {
		Debug.Log ("FatRemoved");
		removeFatCount++;
		isEnter = false;
		StopCoroutine (laserAnim);
		// Example: calls one and two leave removeFatCount at 1 and 2 and the laser stays
		// draggable; on the third call 3 > 2 triggers MoveBack.
		if (removeFatCount > 2) {
			MoveBack ();
		}
	}

	public void MoveBack() {
		canMove = false;
		StartCoroutine (MoveBackE ());
	}

	IEnumerator MoveBackE() {
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", stationartyPos,
			"time", 0.3f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		stationaryGO.SetActive (true);
		moveableGO.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		// The 0.5 second wait lets the 0.3 second return tween finish before manager hears about
		// it.
		manager.SendMessage ("FatRemoved");
	}
}
