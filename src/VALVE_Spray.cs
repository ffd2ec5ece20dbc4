/*
 * Runs the spray step, done once: after bottomSpray touches the damaged valve, it is untagged and
 * parented to the valve at a fixed pose. It then sprays three times and returns to bottom_tray,
 * after which the VALVE_Tools manager enables tool 1. SprayAnimation and SprayBack are chained
 * coroutines, so the sequence lasts about 3 s after contact: 1.7 s of spraying, a 1 s pause, then
 * the 0.3 s return.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class VALVE_Spray : MonoBehaviour
{
	public Vector3 returnPosition;
	private Image tray_img;
	private GameObject moving_tool;
	private GameObject bottom_tray;
	private GameObject spray_Collider;
	private bool hasCollided;
	private bool BarLoaded;
	public string movingSprayLoc;
	private VALVE_Tools _manager;
	private SoundController _sc;
	private Vector3 scale;
	private bool canMove;
	private void Start ()
	{
		tray_img = this.gameObject.GetComponent<Image> ();
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<VALVE_Tools> ();
		_sc = FindObjectOfType<SoundController> ();
		scale=this.gameObject.transform.localScale;
	}
		
	private void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "damagedValve" && this.gameObject.name == "bottomSpray") {
			this.gameObject.tag = "Untagged";
			this.gameObject.transform.parent = collider.transform;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", new Vector3 (180, 35, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.RotateTo (this.gameObject, iTween.Hash ("z", 33f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));						
			spray_Collider = collider.gameObject;
			StartCoroutine (SprayAnimation ());
			_manager.DisbaleHint (0);
		}
	}
	
	/// <summary>
	/// Each burst sets moving_tool's sprite to movingSprayLoc + "2" and plays the particle system
	/// on its child 0, then switches back to "1" after 0.2 s. With movingSprayLoc "a/spray", the
	/// loads are "a/spray2" and "a/spray1" from a Resources folder. The three bursts take 0.5 + 6 ×
	/// 0.2 = 1.7 s in all.
	/// </summary>
	IEnumerator SprayAnimation ()
	{	
		yield return new WaitForSeconds (0.5f);
		moving_tool.GetComponent<Image> ().sprite = Resources.Load <Sprite>(movingSprayLoc + "2");
		moving_tool.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
		SoundController._SC.PlaySpray ();
		yield return new WaitForSeconds (0.2f);
		moving_tool.GetComponent<Image> ().sprite = Resources.Load <Sprite>(movingSprayLoc + "1");
		yield return new WaitForSeconds (0.2f);
		moving_tool.GetComponent<Image> ().sprite = Resources.Load <Sprite>(movingSprayLoc + "2");
		moving_tool.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
		yield return new WaitForSeconds (0.2f);
		// In this and the third burst the sound plays after the 0.2 s wait, while in the first it
		// plays together with the particles.
		SoundController._SC.PlaySpray ();
		moving_tool.GetComponent<Image> ().sprite = Resources.Load <Sprite>(movingSprayLoc + "1");
		yield return new WaitForSeconds (0.2f);
		moving_tool.GetComponent<Image> ().sprite = Resources.Load <Sprite>(movingSprayLoc + "2");
		moving_tool.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
		yield return new WaitForSeconds (0.2f);
		SoundController._SC.PlaySpray ();
		moving_tool.GetComponent<Image> ().sprite = Resources.Load <Sprite>(movingSprayLoc + "1");
		yield return new WaitForSeconds (0.2f);
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 0f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
		StartCoroutine (SprayBack ());
	}
	
	IEnumerator SprayBack ()
	{
		// The 1 s wait lets the 0.2 s rotation back to 0 finish before the spray leaves the valve.
		yield return new WaitForSeconds (1f);
		_manager.PlayFinishParticles (spray_Collider);
		this.gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.3f, "islocal", true));
		yield return new WaitForSeconds (0.31f);
		ChangeImages ();
		_manager.EnableTool (1);
	}
	
	public void BeginDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			tray_img.enabled=false;
			moving_tool.SetActive(true);
			canMove = true;
			_manager.ShowHint (0);
			DestroyImmediate (GetComponent<iTween>());	
			// Moving the tray to the end of its siblings draws it, and the dragged spray within
			// it, above its sibling UI elements.
			this.gameObject.transform.parent.SetAsLastSibling();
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
		tray_img.enabled = true;
		moving_tool.SetActive (false);		
	}
}
