/*
 * Drives a clip tool that the player drags onto the damaged valve twice. BeginDrag, Drag and
 * EndDrag act only while the object's tag is not "Untagged", and on release the clip tweens back
 * to returnPosition. Each contact with the valve shows one of the attachedClips images. The second
 * contact untags the clip and tells the shared VALVE_Tools manager to enable tool 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class VALVE_Clip : MonoBehaviour
{
	public Vector3 returnPosition;
	private Image tray_img;
	private GameObject moving_tool;
	private GameObject bottom_tray;
	private GameObject clip_Collider;
	public GameObject[] attachedClips;
	private SoundController _sc;
	private bool isFirstTime;
	private VALVE_Tools _manager;
	private bool canMove;
	private void Start ()
	{
		tray_img = this.gameObject.GetComponent<Image>();
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<VALVE_Tools> ();
		_sc = FindObjectOfType<SoundController> ();
	}
	private void Update ()
	{
	}
		
	private void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "damagedValve" && this.gameObject.name == "bottomClip") {
			this.gameObject.GetComponent<Image> ().enabled = false;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			// isFirstTime starts false, so the first contact shows attachedClips[0] and re-enables
			// this clip after 0.5 s for a second use. The second contact leaves the collider off
			// and the tag cleared, so no further drag or trigger follows.
			if (!isFirstTime) {
				isFirstTime = true;
				attachedClips [0].GetComponent<Image> ().enabled = true;
				StartCoroutine(EnableClip());
			} else {
				this.gameObject.tag = "Untagged";
				attachedClips [1].GetComponent<Image> ().enabled = true;
				_manager.EnableTool (2);
			}
			clip_Collider = collider.gameObject;
			_manager.DisbaleHint (0);
			SoundController._SC.PlayCollisionSound ();

		}
	}
	IEnumerator EnableClip()
	{
		yield return new WaitForSeconds (0.5f);
		gameObject.GetComponent<Image> ().enabled = true;
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
	}
	public void BeginDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			canMove = true;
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
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.26f);
			_manager.DisbaleHint (0);
		}
	}
	
	private void ChangeImages ()
	{
						
	}
}
