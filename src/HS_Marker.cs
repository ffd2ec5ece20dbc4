/*
 * Lets the player drag a marker from the bottom tray onto a target and then draw a line by
 * dragging downward. The object's tag acts as a state flag: while it is not "Untagged", BeginDrag,
 * Drag and EndDrag move the marker, and the trigger untags it and tags the child instead, which
 * hands control to Marker_Drag. A full line pops the marker through HS_Tools, plays finish
 * particles and sends it back to the tray with EnableTool(2).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HS_Marker : MonoBehaviour 
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;
	public Vector3 returnPosition;
	public Image markerline_img;
	HS_Tools _manager;

	public GameObject hint;

	GameObject marker_collider;
	SoundController _sc;

	void Start () 
	{
		// Expects an Image on this object, the enlarged tool as its first child and the tray as
		// its parent.
		tray_img = gameObject.GetComponent<Image> ();	
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		_sc=FindObjectOfType<SoundController>();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Only a collider named exactly "MarkerCollider" counts, and disabling this collider stops
		// the trigger from firing again.
		if (collider.name == "MarkerCollider") 
		{
			print ("Marker Collision!");
			hint.SetActive (false);
			gameObject.GetComponent <BoxCollider2D>().enabled = false;
			gameObject.tag = "Untagged";
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(60f,-92f,0f), "time",0.1f, "islocal", true));
			iTween.RotateTo (gameObject, iTween.Hash ("z", 30f, "time", 0.1f));
			moving_tool.tag = "MoveToolTag";
			marker_collider = collider.gameObject;
			_sc.PlayCollisionSound ();
		}
	}

	Vector2 LastPosition;

	/// <summary>
	/// Each call where the mouse is lower than on the previous call lowers the marker by 3.5 and
	/// adds 0.007 to the fill, so about 143 downward steps fill the line (143 × 0.007 ≈ 1.001).
	/// Upward or level moves do nothing.
	/// </summary>
	public void Marker_Drag()
	{
		if (moving_tool.tag!="Untagged") 
		{
			
			if(Input.mousePosition.y<LastPosition.y && markerline_img.fillAmount<1)
			{
				gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 3.5f, 0);
				markerline_img.fillAmount += 0.007f;

				if (markerline_img.fillAmount >= 1) 
				{
					moving_tool.tag = "Untagged";
					StartCoroutine (MarkerMoveBack ());
					_manager.StartCoroutine ("Pop", this.gameObject);
					_manager.PlayFinishParticles (marker_collider, new Vector3 (0f, -250f, -10f));
				}
			
			}
			
		}

		// Updated on every call, so each comparison is against the position from the previous
		// call.
		LastPosition = Input.mousePosition;
	}

	IEnumerator MarkerMoveBack()
	{
		yield return new WaitForSeconds (1f);
		gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true, "easetype", iTween.EaseType.linear));
		iTween.RotateTo (gameObject, iTween.Hash ("z", 0f, "time", 0.25f, "easetype",iTween.EaseType.linear, "islocal", true));
		Invoke ("ChangeImages", 0.25f);
		_manager.EnableTool (2);
	}


	bool canDrag;
	/// <summary>
	/// canBegin stays false from BeginDrag until EnableTool runs 0.25s after EndDrag, which blocks
	/// a new drag during the return tween.
	/// </summary>
	bool canBegin=true;

	public void BeginDrag()
	{
		if (gameObject .tag!="Untagged" && canBegin) 
		{
			canBegin = false;
			gameObject.GetComponent <TweenScale> ().enabled = false;
			hint.SetActive (true);
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive (true);
			canDrag = true;
		}
	}

	public void Drag()
	{
		if (gameObject .tag!="Untagged" && canDrag) 
		{
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));			
		}
	}

	public void EndDrag()
	{
		if (gameObject .tag!="Untagged") 
		{
			canDrag = false;
			gameObject.GetComponent <TweenScale> ().enabled = true;
			hint.SetActive (false);
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			Invoke ("EnableTool", 0.25f);
			// ChangeImages runs at 0.21s, just before the 0.25s return tween ends.
			Invoke ("ChangeImages", 0.21f);
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
		gameObject.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
	}

	void EnableTool()
	{
		canBegin = true;
	}
}
