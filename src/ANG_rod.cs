/*
 * A draggable UI tool that snaps into an object named "RodCollider" when dropped on it, then runs
 * a timed popup sequence with the rod and pump. Until it is placed, BeginDrag, Drag and EndDrag
 * swap the tray image for the first child, follow the pointer, and tween back to returnPosition.
 * The "Untagged" tag marks the tool as placed and blocks any further dragging. StrechGandagi is
 * pressed repeatedly and widens jaali and baloon while flattening charbi1 and charbi2. Once jaali
 * reaches scale 1, it slides the pump away and schedules CompressGandagi, which collapses the
 * shapes, moves the rod off and asks the popup manager to close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ANG_rod : MonoBehaviour {

	public Vector3 returnPosition;

	private Image tray_img;

	private GameObject moving_tool, bottom_tray;
	private Fade _Fade;
	public GameObject rodPopup, rod;
	public GameObject bloodParticle;
	public GameObject jaali, baloon, charbi1, charbi2;
	public GameObject okButton, pumpObj, pumpCover, pump;
	public GameObject donePopup;
	private GameObject rod_collider;
	private SoundController _sc;
	public GameObject gift;

	/// <summary>
	/// Only BeginDrag sets canMove, and nothing in this class clears it, so after the first drag
	/// Drag is gated by the tag alone.
	/// </summary>
	private bool canMove;

	// Use this for initialization
	void Start () {

		// Start needs this object to have an Image, at least one child (the visual shown while
		// dragging) and a parent.
		tray_img = gameObject.GetComponent<Image> ();

		moving_tool = gameObject.transform.GetChild (0).gameObject;

		bottom_tray = gameObject.transform.parent.gameObject;
		
		_sc = FindObjectOfType<SoundController> ();

		_Fade = FindObjectOfType<Fade> ();
	}
	

	void OnTriggerEnter2D(Collider2D collider) {

		if (collider.name == "RodCollider") {

			// Clearing the tag first makes BeginDrag, Drag and EndDrag ignore later pointer
			// events, so a drag can't fight the snap tween.
			gameObject.tag = "Untagged";

			gameObject.transform.parent = collider.transform;

			// Turning off the box collider stops further trigger entries from starting the popup
			// coroutine a second time.
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;

			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (4f, -77f, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

			rod_collider = collider.gameObject;

			_sc.PlayCollisionSound();

			StartCoroutine(EnablePopup());

		}
	}

	/// <summary>
	/// Timeline counted from the drop: the popup scales in at 0.5 s, the rod tween starts at 1.5 s,
	/// and the pump slides in at 3.5 s.
	/// </summary>
	IEnumerator EnablePopup(){
		yield return new WaitForSeconds (0.5f);

		rodPopup.GetComponent<TweenScale> ().enabled = true;

		_sc.PlayPopupWooshSound();

		yield return new WaitForSeconds (1f);

		rod.GetComponent<TweenPosition> ().enabled = true;

		yield return new WaitForSeconds (2f);

		pumpObj.GetComponent<TweenPosition> ().enabled = true;
	}

	public void BeginDrag(){
		if (gameObject.tag != "Untagged") {

			tray_img.enabled = false;

			moving_tool.SetActive (true);

			canMove = true;

			gameObject.GetComponent<TweenScale> ().enabled = false;

		}
	}

	public void Drag(){
		if (gameObject.tag != "Untagged" && canMove) {
		
			gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));

		}
	}

	public void EndDrag(){
		

		if (gameObject.tag != "Untagged") {
			
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));

			// ChangeImages runs at 0.26 s, just after the 0.25 s return tween ends, so the tray
			// image reappears only once the tool is back in place.
			Invoke("ChangeImages",0.26f);
			gameObject.GetComponent<TweenScale> ().enabled = true;
		}

	}

	void ChangeImages()
	{
		tray_img.enabled = true;

		moving_tool.SetActive (false);
	}

	public void StrechGandagi() {
		// Each press adds 0.1 to the x scale. If jaali starts at 0.5, presses keep growing it
		// toward 1, and once x is no longer below 1 the next press takes the else branch.
		if (jaali.transform.localScale.x < 1) {
			jaali.transform.localScale = new Vector2 (jaali.transform.localScale.x + 0.1f, jaali.transform.localScale.y);
			baloon.transform.localScale = new Vector2 (baloon.transform.localScale.x + 0.1f, baloon.transform.localScale.y);
			SoundController._SC.ClickBP ();

			// These y > 0 checks stop the shrinking once a charbi reaches zero. A last step from
			// 0.05 still subtracts the full 0.1.
			if (charbi1.transform.localScale.y > 0) {
				charbi1.transform.localScale = new Vector2 (charbi1.transform.localScale.x, charbi1.transform.localScale.y - 0.1f);
			}

			if (charbi2.transform.localScale.y > 0) {
				charbi2.transform.localScale = new Vector2 (charbi2.transform.localScale.x, charbi2.transform.localScale.y - 0.1f);
			}
		} else {
			// Making the pump cover non-interactable stops further presses from scheduling
			// CompressGandagi again.
			pumpCover.GetComponent<Button> ().interactable = false;

			iTween.MoveTo (pumpObj, iTween.Hash ("x", -350, "time", 0.7f, "islocal", true, "easetype", iTween.EaseType.easeInBack));

			// The 1 s delay lets the 0.7 s slide-out finish before CompressGandagi hides the pump.
			Invoke("CompressGandagi",1f);
		}

	}

	public void CompressGandagi() {
		iTween.ScaleTo (baloon, iTween.Hash ("scale", new Vector3 (.29f, 1, 1), "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));

		iTween.ScaleTo (jaali, iTween.Hash ("scale", new Vector3 (.39f, 1, 1), "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));

		pumpObj.transform.localScale = Vector3.zero;

		// The 1.2 s delay starts the rod's move only after the 1 s scale tweens have finished.
		iTween.MoveTo (rod, iTween.Hash ("position", new Vector3 (845, -361, 0f), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear, "delay", 1.2f));

		HS_PopupManager.instance.Invoke ("CloseAngina", 1.5f);
	}

	public void MoveBackRod() {
		rod.GetComponent<TweenPosition> ().PlayReverse ();
	}

	IEnumerator MoveBackPopup()	{
		
		// A zero wait still yields one frame before the particles play.
		yield return new WaitForSeconds (0);

		bloodParticle.GetComponent<ParticleSystem> ().Play ();

		yield return new WaitForSeconds (4f);

		rodPopup.GetComponent<TweenPosition> ().enabled = true;

		yield return new WaitForSeconds (1f);

		_sc.PlayPopupWooshSound();

		donePopup.GetComponent<TweenScale> ().enabled = true;
	}

	public void DoneClick(Button butt) {
	}

	IEnumerator ChangeScene() {
		
		Fade._Fade.FadeInFadeOut ();

		// The scene loads 0.7 s after the fade starts, so the fade is visible first.
		yield return new WaitForSeconds (0.7f);

		Application.LoadLevel ("CharacterSelection");

	}

	IEnumerator PumpScaleDown() {
		yield return new WaitForSeconds (0.7f);

		pumpObj.transform.localScale = Vector3.zero;

		okButton.GetComponent<Image> ().enabled = true;
	}
}
