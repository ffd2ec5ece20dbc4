/*
 * Runs the scissor step, which cuts the damaged valve twice. Each contact of bottomScissor with
 * the valve parents the scissor to it at one of two fixed poses, plays the blade animation, then
 * returns it to bottom_tray. isFirstTime picks the pose and the path. After the first cut,
 * ChangeImages(1) retags the scissor and re-enables its collider for a second use. After the
 * second cut, the VALVE_Tools manager enables tool 3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class VALVE_Scissor : MonoBehaviour
{
	public Vector3 returnPosition;
	private Image tray_img;
	private GameObject moving_tool;
	private GameObject bottom_tray;
	private GameObject scissor_Collider;
	private bool hasCollided;
	private bool BarLoaded;
	private VALVE_Tools _manager;
	private bool isFirstTime;
	private SoundController _sc;
	private bool canMove;
	private void Start ()
	{
		tray_img = this.gameObject.GetComponent<Image> ();
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<VALVE_Tools> ();
		_sc = FindObjectOfType<SoundController> ();
	}
	
	private void Update ()
	{

	}
		
	private void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "damagedValve" && this.gameObject.name == "bottomScissor") {
			// Untagging first stops BeginDrag, Drag and EndDrag from acting while the cut plays.
			this.gameObject.tag = "Untagged";
			this.gameObject.transform.parent = collider.transform;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			if (!isFirstTime) {
				isFirstTime = true;
				iTween.MoveTo (this.gameObject, iTween.Hash ("position", new Vector3 (185, 69, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				iTween.RotateTo (this.gameObject, iTween.Hash ("z", 66, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				StartCoroutine (ScissorAnimation (1));
			} else {
				iTween.MoveTo (this.gameObject, iTween.Hash ("position", new Vector3 (-147, -32, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				iTween.RotateTo (this.gameObject, iTween.Hash ("z", 229f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
				StartCoroutine (ScissorAnimation (2));
			}
			scissor_Collider = collider.gameObject;
			_manager.DisbaleHint (0);
			_sc.PlayCollisionSound ();
		}
	}
	
	/// <summary>
	/// Waits 0.5 s for the 0.2 s placement tween, then spins the two blade children of moving_tool
	/// for 1.0 s (0.3 + 0.3 + 0.3 + 0.1). It then stops them and rotates the scissor back to 0
	/// before handing num on.
	/// </summary>
	IEnumerator ScissorAnimation (int num)
	{	
		yield return new WaitForSeconds (0.5f);
		moving_tool.transform.GetChild (0).GetComponent<TweenRotation> ().enabled = true;
		moving_tool.transform.GetChild (1).GetComponent<TweenRotation> ().enabled = true;
		SoundController._SC.PlayScissorCuttingSound ();
		yield return new WaitForSeconds (0.3f);
		yield return new WaitForSeconds (0.3f);
		yield return new WaitForSeconds (0.3f);
		yield return new WaitForSeconds (0.1f);
		moving_tool.transform.GetChild (0).GetComponent<TweenRotation> ().enabled = false;
		moving_tool.transform.GetChild (1).GetComponent<TweenRotation> ().enabled = false;
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
		if(num==1)
			StartCoroutine (MoveBackScissorTemp (num));
		else
			StartCoroutine (MoveBackScissor ());
	}
	
	/// <summary>
	/// Differs from MoveBackScissor only in passing num to ChangeImages and not enabling a tool;
	/// with num 1 the scissor becomes draggable again.
	/// </summary>
	IEnumerator MoveBackScissorTemp (int num)
	{
		yield return new WaitForSeconds (0.5f);
		_sc.particlesEffect ();
		_manager.PlayFinishParticles (scissor_Collider);
		this.gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.3f, "islocal", true));
		yield return new WaitForSeconds (0.31f);
		ChangeImages (num);
	}
	
	IEnumerator MoveBackScissor ()
	{
		yield return new WaitForSeconds (0.5f);
		_sc.particlesEffect ();
		_manager.PlayFinishParticles (scissor_Collider);
		this.gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.3f, "islocal", true));
		yield return new WaitForSeconds (0.31f);
		ChangeImages (2);
		_manager.EnableTool (3);
	}
	
	public void BeginDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			tray_img.enabled=false;
			moving_tool.SetActive(true);
			canMove = true;
			_manager.ShowHint (0);
			DestroyImmediate (GetComponent<iTween>());
		
		}
	}
	
	public void Drag ()
	{
		if (this.gameObject.tag != "Untagged"  && canMove) {
			
			// The z of 10 sets how far in front of the camera the mouse position is projected.
			this.gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
			
		}
	}
	
	public void EndDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.25, "islocal", true));
			// Invoke calls methods by name without arguments, so the parameterless ChangeImages_2
			// does the restore here.
			Invoke ("ChangeImages_2", 0.26f);
			_manager.DisbaleHint (0);
		}
	}
	
	private void ChangeImages (int num)
	{
		if (num == 1) {			
			// Any tag other than Untagged reopens the drag handlers, which only test for Untagged.
			this.gameObject.tag = "Move";
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = true;			
		}
		tray_img.enabled = true;
		moving_tool.SetActive (false);
	}
	
	private void ChangeImages_2 ()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);		
	}
}
