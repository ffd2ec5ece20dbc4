/*
 * Drives a tool that the player drags out of a bottom tray onto one of eight named target zones.
 * BeginDrag, Drag and EndDrag move it with the pointer and show the hint pair for the current
 * turn. Releasing it away from a zone tweens it back to returnPosition. Entering a zone snaps the
 * tool there, locks it against dragging and passes it to the Pop coroutine on HS_Tools.
 * HS_JhilriAnimation later starts JhilriBack to return it to the tray, and raises turn from 0 up
 * to 3 as each pair of zones is finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HS_Jhilri : MonoBehaviour {
	private GameObject bottom_tray;
	private Image tray_img;
	private GameObject moving_tool;
	/// <summary>
	/// Local position inside bottom_tray that EndDrag and JhilriBack tween the tool back to.
	/// </summary>
	public Vector3 returnPosition;
	/// <summary>
	/// Chooses which hint pair BeginDrag shows and EndDrag hides: 0 jhilri removal, 1 lung removal,
	/// 2 lung return, 3 jhilri return. Any other value shows none.
	/// </summary>
	public int turn;

	public GameObject jhilriremove_hint_l;
	public GameObject jhilriremove_hint_r;
	public GameObject lungsremove_hint_l;
	public GameObject lungsremove_hint_r;

	public GameObject jhilriback_hint_l;
	public GameObject jhilriback_hint_r;
	public GameObject lungback_hint_l;
	public GameObject lungback_hint_r;

	private HS_Tools _manager;
	private SoundController _sc;

	/// <summary>
	/// Reads a fixed hierarchy: the first child is the tool shown while dragging, and the parent is
	/// the tray it returns to.
	/// </summary>
	void Start () {
		tray_img = gameObject.GetComponent<Image>();
		moving_tool = gameObject.transform.GetChild(0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools>();
		_sc = FindObjectOfType<SoundController>();
	}

	/// <summary>
	/// All eight zone names run the same snap sequence and differ only in local offset and x scale.
	/// The x scale is -1 exactly when the offset x is positive: JhilriCollider_right at (40,140)
	/// gets -1, and JhilriCollider_left at (-40,140) gets 1. Clearing the tag and both flags makes
	/// the drag handlers ignore the tool, so the release after a snap does not send it back.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.name == "JhilriCollider_left")
		{	
			print("Jhilri Left Collision");
			gameObject.tag = "Untagged";
			canBegin = false;
			canDrag = false;
			// Reparenting must come before the tween, because "islocal" makes the target offset
			// relative to the zone rather than the tray.
			gameObject.transform.parent = collider.transform;
			// Turning off both colliders stops repeat triggers while the tool is snapped. Nothing
			// here turns the zone's collider back on, so each zone takes one snap. ChangeImages
			// later restores only the tool's own collider.
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-40f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();

		}	
		if(collider.name == "JhilriCollider_right")
		{
			print("Jhilri Right Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(40f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(-1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
		if(collider.name == "LungCollider_right")
		{
			print("Lung Right Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(55f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(-1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
		if(collider.name == "LungCollider_left")
		{
			print("Lung Left Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-48f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
		if(collider.name == "LungBack_left")
		{
			print("Lung Back Left Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(85f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(-1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
		if(collider.name == "LungBack_right")
		{
			print("Lung Back Right Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-85f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
		if(collider.name == "JhilriBack_left")
		{
			print("Jhilri Back Left Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(100f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(-1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
		if(collider.name == "JhilriBack_right")
		{
			print("Jhilri Back Right Collision");
			gameObject.tag = "Untagged";
			canDrag = false;
			canBegin = false;
			gameObject.transform.parent = collider.transform;
			collider.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-100f, 140f, 0f), "time", 0.1f,"islocal",true));
			moving_tool.GetComponent<Image>().enabled = false;
			moving_tool.transform.GetChild(0).tag = "MoveToolTag";
			collider.transform.GetChild(0).GetComponent<Image>().enabled = false;
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
			_manager.StartCoroutine("Pop",gameObject);
			_sc.PlayCollisionSound();
		}
	}

	/// <summary>
	/// Started by name from HS_JhilriAnimation when a zone step is clicked. The 0.7 s wait is
	/// longer than the 0.5 s tweens that the click starts. ChangeImages fires as the 0.25 s return
	/// lands and EnableTool just after, so no drag can begin mid-flight.
	/// </summary>
	IEnumerator JhilriBack()
	{	
		yield return new WaitForSeconds(0.7f);
		// Reparents to the tray first so returnPosition is read in tray space.
		gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo(gameObject, iTween.Hash("position", returnPosition, "time", 0.25f,"islocal",true));
		Invoke("ChangeImages",0.25f);
		Invoke("EnableTool",0.26f);
	}
	/// <summary>
	/// canDrag gates Drag and EndDrag for a single drag. canBegin blocks a new BeginDrag until
	/// EnableTool runs after the return tween.
	/// </summary>
	bool canDrag;
	bool canBegin = true;
	public void BeginDrag ()
	{
		// Needs both a tag other than "Untagged" and canBegin. A snapped tool fails the first
		// check and a returning tool fails the second.
		if(gameObject.tag != "Untagged" && canBegin){
			canBegin = false;
			// Stops the TweenScale animation and resets the scale to 1 so the tool is shown full
			// size while the tray image is swapped for the moving child.
			gameObject.GetComponent<TweenScale>().enabled = false;
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive(true);
			if(turn == 0){
				jhilriremove_hint_l.SetActive(true);
				jhilriremove_hint_r.SetActive(true);
			}
			if(turn == 1){
				lungsremove_hint_l.SetActive(true);
				lungsremove_hint_r.SetActive(true);
			}
			if(turn == 2){
				lungback_hint_l.SetActive(true);
				lungback_hint_r.SetActive(true);
			}
			if(turn == 3){
				jhilriback_hint_l.SetActive(true);
				jhilriback_hint_r.SetActive(true);
			}
			Debug.Log("CanBegin");
			canDrag = true;
		}
	}
	public void Drag () {
		if(gameObject.tag != "Untagged")
		if (canDrag) {
			// Follows the pointer at a depth of 10 from the main camera. This sets the world
			// position, unlike the local tweens used for snapping and returning.
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
			Debug.Log("Drag");
		}
	}
	public void EndDrag () {
		// Does nothing after a snap, because OnTriggerEnter2D cleared both the tag and canDrag.
		if(gameObject.tag != "Untagged")
		if (canDrag) {
			canDrag = false;
			gameObject.GetComponent<TweenScale>().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25,"islocal",true));
			// ChangeImages runs at 0.21 s, just before the 0.25 s tween lands. EnableTool runs at
			// 0.25 s so BeginDrag stays blocked until the tool is back.
			Invoke("ChangeImages",0.21f);
			Invoke("EnableTool",0.25f);	
			if (turn == 0) {
				jhilriremove_hint_l.SetActive (false);
				jhilriremove_hint_r.SetActive (false);
			}
			if (turn == 1) {
				lungsremove_hint_l.SetActive (false);
				lungsremove_hint_r.SetActive (false);
			}
			if (turn == 2) {
				lungback_hint_l.SetActive (false);
				lungback_hint_r.SetActive (false);
			}
			if (turn == 3) {
				jhilriback_hint_l.SetActive (false);
				jhilriback_hint_r.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Reverses the drag swap and sets the tray-sized scale of 0.7. It also turns back on the image
	/// and collider that a snap turned off.
	/// </summary>
	void ChangeImages(){
		tray_img.enabled = true;
		moving_tool.SetActive(false);
		gameObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		moving_tool.GetComponent<Image>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
	}
	void EnableTool(){
		canBegin = true;
	}
	
}
