/*
 * Implements a syringe tool that is dragged onto targets tagged "_InjectionInjury". While canMove
 * is true, begin-drag picks the syringe up and drag makes it follow the pointer. Pointer-up
 * returns it to stationartyPos. On contact the syringe parents itself to the target, locks
 * dragging and enables injecting. From then on, each upward pointer move seen by ObjectDrag raises
 * the syringe fill, fades the target image and pushes the handle down. Once the fill passes 0.7,
 * the target gets "EnableParticle" and MoveBackE resets the syringe for the next target. After
 * three targets, MoveBackE sends "InjectionDone" to manager instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HER_InjectionToolDrag : MonoBehaviour {
	SoundController _soundController;
	public GameObject stationaryParent;
	public Vector3 stationartyPos;
	BoxCollider2D _boxCollider2D;
	public bool canMove = true;
	TweenScale _tweenScaleOfTool ;
	public GameObject hint;
	public GameObject stationaryGO, moveableGO;
	int count;
	public GameObject injectionHandle;

	Image imgOfSyrum;
	public GameObject syrumGO;
	/// <summary>
	/// Running fill that is copied into imgOfSyrum.fillAmount; MoveBackE resets it to 0 between
	/// targets.
	/// </summary>
	float fillAmountSyrum;
	bool isCollided, isPressed, canInject, isBegin;
	Image imgOfother;
	/// <summary>
	/// Captured in Start so MoveBackE can put the handle back after the plunges have moved it down.
	/// </summary>
	Vector3 handlePos;

	public GameObject manager;

	/// <summary>
	/// The previous values hold the last counted pointer sample; ObjectDrag compares currentY
	/// against previousY.
	/// </summary>
	float previousY, currentY;
	float previousX, currentX;
	float previousTime, currentTime;
	float timeDifference;
	/// <summary>
	/// The injection branch of ObjectDrag runs only while this is false; WaitE clears it after one
	/// second.
	/// </summary>
	bool slowDown;


	// Use this for initialization
	void Start () {
		_tweenScaleOfTool = GetComponent<TweenScale> ();
		_soundController = FindObjectOfType<SoundController> ();
		_boxCollider2D = GetComponent<BoxCollider2D> ();
		imgOfSyrum = syrumGO.GetComponent<Image> ();
		handlePos = injectionHandle.transform.localPosition;
	}

	void CanMove() {
		_tweenScaleOfTool.enabled = true;
		canMove = true;
	}

	public void EnableTween() {
		_tweenScaleOfTool.enabled = true;
	}

	// Update is called once per frame
	void Update () {

	}

	public void ObjectPointerDown() {
		// The baseline is recorded only after the syringe has snapped onto a target; before that,
		// pointer-down does nothing here.
		if (isCollided && canInject) {
			previousY = Input.mousePosition.y;
			previousX = Input.mousePosition.x;
			previousTime = Time.time;
		}

	}

	public void ObjectPointerUp() {
		if (canMove == true) {
			transform.parent = stationaryParent.transform;
			iTween.MoveTo (gameObject, iTween.Hash (
				"position", stationartyPos,
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			moveableGO.SetActive (false);
			stationaryGO.SetActive (true);
			// The collider is turned off while the syringe rests at home and turned back on by
			// ObjectBeginDrag.
			_boxCollider2D.enabled = false;
			_tweenScaleOfTool.enabled = true;
			hint.SetActive (false);
		}
	}

	public void ObjectBeginDrag() {
		
		if (canMove == true) {
			isBegin = true;
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
			stationaryGO.SetActive (false);
			moveableGO.SetActive (true);
			_boxCollider2D.enabled = true;
			_tweenScaleOfTool.enabled = false;
			hint.SetActive (true);
			transform.parent.SetAsLastSibling ();

		}
	}

	public void ObjectDrag() {
		if (canMove == true && isBegin) {
			// Places the syringe 30 screen pixels above the pointer while it is carried.
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y + 30, 10));
		}

		// This is the injection phase: OnTriggerEnter2D has set canMove false and canInject true.
		if (canMove == false && canInject && slowDown == false) {
			
			currentY = Input.mousePosition.y;
			currentTime = Time.time;
			// Only upward motion counts; flat or downward moves change nothing and keep the old
			// baseline.
			if (currentY > previousY) {
				timeDifference = currentTime - previousTime;
				if (timeDifference < 0.015f) {
					Debug.Log ("SLOW DOWN");
				}

				// Example: each counted move adds 0.01 to the fill, lowers the target alpha by
				// 0.01 and moves the handle down 1 unit. About 70 counted moves are therefore
				// needed to pass 0.7.
				fillAmountSyrum += 0.01f;
				imgOfother.color = new Color (1, 1, 1, imgOfother.color.a - 0.01f);
				injectionHandle.transform.localPosition = new Vector3 (injectionHandle.transform.localPosition.x, injectionHandle.transform.localPosition.y - 1f, injectionHandle.transform.localPosition.z);
				imgOfSyrum.fillAmount = fillAmountSyrum;

				if (fillAmountSyrum > 0.7) {
					// Clearing canInject first stops later drag events from re-entering this
					// branch while MoveBackE runs.
					canInject = false;
					imgOfother.color = new Color (1, 1, 1, 0);
					imgOfother.gameObject.SendMessage ("EnableParticle");
					StartCoroutine (MoveBackE ());
				}

				// The baseline advances only after a counted upward step.
				previousY = Input.mousePosition.y;
				previousX = Input.mousePosition.x;
				previousTime = Time.time;
			}

		}
	}

	IEnumerator WaitE() {
		yield return new WaitForSeconds (1f);
		slowDown = false;
		Debug.Log (slowDown);
	}

	public void ObjectEndDrag() {

	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "_InjectionInjury") {
			hint.SetActive (false);
			imgOfother = other.gameObject.GetComponent<Image> ();
			// Reparenting makes the local pose (-112, 128) and the 221 degree rotation relative to
			// the target.
			transform.parent = other.transform;
			_boxCollider2D.enabled = false;
			canMove = false;
			iTween.MoveTo(gameObject, iTween.Hash (
				"position", new Vector3(-112, 128, 0),
				"time", 0.5f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			iTween.RotateTo(gameObject, iTween.Hash (
				"rotation", new Vector3(0, 0, 221f),
				"time", 0.5f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
			// Counts the targets reached; MoveBackE compares it with 3.
			count++;
			_soundController.PlayCollisionSound ();
			isCollided = true;
			canInject = true;
		}
	}

	IEnumerator PopE() {
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", new Vector3(1.1f, 1.1f, 1.1f),
			"time", 0.15f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.13f);
		iTween.ScaleTo(gameObject, iTween.Hash (
			"scale", new Vector3(0.8f, 0.8f, 0.8f),
			"time", 0.15f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (0.13f);


	}

	IEnumerator MoveBackE() {
		canMove = false;
		moveableGO.SetActive (false);
		stationaryGO.SetActive (true);
		transform.parent = stationaryParent.transform;

		iTween.RotateTo(gameObject, iTween.Hash (
			"rotation", new Vector3 (0, 0, 0),
			"time", 0.5f,
			"islocal", true));
		iTween.MoveTo(gameObject, iTween.Hash (
			"position", stationartyPos,
			"time", 0.3f,
			"islocal", true,
			"easetype", iTween.EaseType.linear));
		// The one second wait lets the 0.5 second rotate and 0.3 second move tweens finish before
		// the state is reset.
		yield return new WaitForSeconds (1f);
		_boxCollider2D.enabled = false;
		isCollided = false;
		isPressed = false;
		_tweenScaleOfTool.enabled = false;
		canMove = false;
		// Below 3, this restores the handle, empties the syringe and re-enables dragging.
		// Otherwise manager is notified and the syringe stays locked with its collider off.
		if (count < 3) {
			isBegin = false;
			canInject = false;
			injectionHandle.transform.localPosition = handlePos;
			_tweenScaleOfTool.enabled = true;
			_boxCollider2D.enabled = true;
			fillAmountSyrum = 0;
			imgOfSyrum.fillAmount = fillAmountSyrum;
			canMove = true;
		} else {
			manager.SendMessage ("InjectionDone");
		}
	}
}
