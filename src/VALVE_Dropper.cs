/*
 * Runs the dropper step: the player drags the dropper from its tray onto the damaged valve, then
 * presses to release a drop. After that the dropper returns to the tray and the VALVE_Tools
 * manager changes scene. Contact with the valve sets isReady, which PointerDown needs, and untags
 * the dropper and tray so dragging stops. The press starts HideDrop and then DropperMoveBack,
 * which are timed by fixed waits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class VALVE_Dropper : MonoBehaviour
{
	public Vector3 returnPosition;
	private Image tray_img;
	private GameObject bottom_tray;
	public string dropperTrayImgLoc1;
	public string dropperTrayImgLoc2;
	private GameObject valve_Collider;
	public GameObject[] stitchHints;
	private VALVE_Tools _manager;
	private SoundController _sc;
	private bool isPressed;
	private bool isReady;
	private bool canMove;

	private void Start ()
	{
		tray_img = this.gameObject.GetComponent<Image> ();
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<VALVE_Tools> ();
		_sc = FindObjectOfType<SoundController> ();
	}

	private void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "damagedValve" && this.gameObject.name == "dropper") {
			isReady = true;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			this.gameObject.tag = "Untagged";
			this.transform.parent.tag="Untagged";
			// Move and rotate run in local space over 0.2 s, and the reparent under the valve two
			// lines down makes the target local to the valve.
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", new Vector3 (155, 200, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.RotateTo (this.gameObject, iTween.Hash ("z", 286, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));						
			this.gameObject.transform.SetParent(collider.transform);
			_manager.DisbaleHint (0);
		}
	}
	
	public void PointerDown (GameObject image)
	{
		// isPressed is never cleared in this class, so the drop plays only once.
		if (isReady && !isPressed) {
			isPressed = true;
			// Child 0 of the passed image is the drop; its TweenPosition animates it, and HideDrop
			// hides it 0.8 s later.
			image.transform.GetChild (0).GetComponent<Image> ().enabled = true;
			image.transform.GetChild (0).GetComponent<TweenPosition> ().enabled = true;
			StartCoroutine (HideDrop (image));
		}
	}
	
	IEnumerator HideDrop (GameObject image)
	{
		yield return new WaitForSeconds (0.8f);
		image.transform.GetChild (0).GetComponent<Image> ().enabled = false;
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
		StartCoroutine (DropperMoveBack ());
	}
	
	IEnumerator DropperMoveBack ()
	{
		_sc.particlesEffect ();
		yield return new WaitForSeconds (0.5f);
		// Reparenting to bottom_tray before the local MoveTo makes returnPosition be read in the
		// tray's space. The image is hidden and the scene changed 0.26 s later, just after the
		// 0.25 s tween ends.
		this.gameObject.transform.SetParent (bottom_tray.transform);
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.25, "islocal", true));
		yield return new WaitForSeconds (0.26f);
		GetComponent<Image> ().enabled = false;
		_manager.ChangeScene ();
	}

	public void BeginDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			canMove = true;
			tray_img.enabled = true;
			// Loads the tray's sprite dropperTrayImgLoc1 from a Resources folder and stops the
			// tray's TweenScale while the dropper is held. EndDrag restarts the tween, and
			// ChangeImages sets dropperTrayImgLoc2 after the return.
			this.gameObject.transform.parent.GetComponent<Image> ().sprite = Resources.Load<Sprite> (dropperTrayImgLoc1);
			this.gameObject.transform.parent.GetComponent<TweenScale> ().enabled=false;
			_manager.ShowHint (0);
			DestroyImmediate (GetComponent<iTween>());
		
		}
	}
	
	public void Drag ()
	{
		if (this.gameObject.tag != "Untagged" && canMove) {
			
			this.gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
			
		}
	}
	
	public void EndDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.25, "islocal", true, "easetype", iTween.EaseType.linear));
			Invoke ("ChangeImages", 0.26f);
			this.gameObject.transform.parent.GetComponent<TweenScale> ().enabled=true;
			_manager.DisbaleHint (0);
		}
	}
	
	private void ChangeImages ()
	{
			
		this.gameObject.transform.parent.GetComponent<Image> ().sprite = Resources.Load<Sprite> (dropperTrayImgLoc2);
	}
}
