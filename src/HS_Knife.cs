/*
 * Runs a knife that is dragged from the tray onto a zone named KnifeCollider and then cut
 * downward. On snapping, it parents itself to the zone and turns on the blood and cut images.
 * KnifeDrag then grows their fill as the pointer moves down. A full blood fill returns the knife
 * to the tray and enables tool 3 through HS_Tools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HS_Knife : MonoBehaviour {
	private GameObject bottom_tray;
	private Image tray_img;
	private GameObject moving_tool;
	public Vector3 returnPosition;
	GameObject knife_collider;

	public Image blood_image;
	public Image cut_image;
	private HS_Tools _manager;
	public GameObject hint;
	private SoundController _sc;

	float previousTime;
	float currentTime;
	Vector2 LastPosition;

	void Start () {
		tray_img = gameObject.GetComponent<Image>();
		moving_tool = gameObject.transform.GetChild(0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools>();
		_sc = FindObjectOfType<SoundController>();
	}

	/// <summary>
	/// Reparenting before the local tween places the knife at (44, -30) relative to the zone.
	/// Clearing the tag makes Drag and EndDrag ignore it from then on.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.name == "KnifeCollider")
		{	
			gameObject.tag = "Untagged";
			hint.SetActive(false);
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(44f, -30f, 0f), "time", 0.1f,"islocal",true));
			blood_image.enabled = true;
			cut_image.enabled = true;
			knife_collider = collider.gameObject;
			_sc.PlayCollisionSound();
			moving_tool.tag = "MoveToolTag";
		}	
	}
	
	/// <summary>
	/// Each call with the pointer lower than on the previous call moves the knife 3.5 units down
	/// and adds 0.0061 blood fill and 0.0055 cut fill. Starting from empty, about 164 such calls
	/// fill the blood image (164 × 0.0061 ≈ 1.0004). By then the cut fill is near 0.9 and the knife
	/// has dropped about 574 units.
	/// </summary>
	public void KnifeDrag(){
		blood_image.enabled = true;
		currentTime = Time.time;
		if(moving_tool.tag != "Untagged"){
		if(Input.mousePosition.y < LastPosition.y){
			if(blood_image.fillAmount < 1){
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y - (3.5f),0);
			blood_image.fillAmount = blood_image.fillAmount + 0.0061f;
			cut_image.fillAmount = cut_image.fillAmount + 0.0055f;
			if(blood_image.fillAmount >= 1){
				gameObject.tag = "Untagged";
				_manager.PlayFinishParticles(knife_collider, new Vector3(0,-250f,-10f));
				_manager.StartCoroutine("Pop",gameObject);
				StartCoroutine(KnifeMoveBack());
			}
				}
			}
		}
		// Updated on every call, including upward or blocked moves, so only the direction of the
		// latest step counts.
		LastPosition = Input.mousePosition;
		previousTime = currentTime;
	}

	void EnableKnife(){
		moving_tool.tag = "MoveToolTag";
	}
	/// <summary>
	/// Waits 0.5 s, then reparents to the tray so returnPosition is read in tray space.
	/// </summary>
	IEnumerator KnifeMoveBack()
	{	
		yield return new WaitForSeconds(0.5f);
		gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo(gameObject, iTween.Hash("position", returnPosition, "time", 0.25f,"islocal",true));
		Invoke("ChangeImages",0.25f);
		_manager.EnableTool(3);
	}
	bool canDrag;
	bool canBegin = true;
	public void BeginDrag ()
	{
		if(gameObject.tag != "Untagged")
		if (canBegin) {
			canBegin = false;
			gameObject.GetComponent<TweenScale>().enabled = false;
			hint.SetActive(true);
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive(true);
			canDrag = true;
		}
	}
	public void Drag () {
		if(gameObject.tag != "Untagged")
		if (canDrag) {
		gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3 (Input.mousePosition.x,Input.mousePosition.y,10f));
		}
	}
	public void EndDrag () {
		if(gameObject.tag != "Untagged"){
			canDrag = false;
			gameObject.GetComponent<TweenScale>().enabled = true;
			hint.SetActive(false);
			iTween.MoveTo(gameObject, iTween.Hash("position", returnPosition, "time", 0.25,"islocal",true));
			Invoke("ChangeImages",0.21f);
			Invoke("EnableTool",0.25f);	
		}
	}
	void ChangeImages(){
		tray_img.enabled = true;
		moving_tool.SetActive(false);
		gameObject.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
	}
	void EnableTool(){
		canBegin = true;
	}
}
