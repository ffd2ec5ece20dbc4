/*
 * Lets the player drag pliers from the bottom tray and cut eleven targets tagged
 * "PlierColliderTag", one trigger at a time. Each hit disables that target's collider and the
 * pliers' own, attaches the pliers to the target and runs PlierAnimation. That coroutine swings
 * the two halves, reveals the cut, then re-enables the collider and re-tags the child so dragging
 * resumes. After the eleventh hit, PlierBack returns the pliers, hands the skeleton to the
 * target's parent and asks HS_Handtray to bring the tray.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HS_Pliers : MonoBehaviour 
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;
	public Vector3 returnPosition;
	public GameObject plier1, plier2;

	/// <summary>
	/// Counts hits. Each hit target has its collider disabled, so each target adds one.
	/// </summary>
	int collision;

	TweenRotation tween1;
	TweenRotation tween2;
	GameObject pColliderParent;
	public GameObject skeleton;

	HS_Handtray _tray;
	HS_Tools _manager;
	SoundController _sc;

	void Start () 
	{
		tray_img = gameObject.GetComponent <Image>	();
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_tray = FindObjectOfType<HS_Handtray> ();
		_manager = FindObjectOfType<HS_Tools>();
		_sc=FindObjectOfType<SoundController>();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "PlierColliderTag")
		{
			collision++;
			gameObject .tag="Untagged";
			moving_tool.tag = "Untagged";
			collider.GetComponent <BoxCollider2D> ().enabled = false;
			gameObject.GetComponent <BoxCollider2D>().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(0f,-100f,0f), "time",0.1f, "islocal", true));
			StartCoroutine (PlierAnimation (collider.gameObject));
			collider.transform.GetChild (1).GetComponent <Image> ().enabled = false;
		}
	}

	public GameObject[] plier_hints;

	IEnumerator PlierAnimation(GameObject coll)
	{
		yield return new WaitForSeconds (0.3f);
		// Moves the target to the end of its sibling list so it draws above the others.
		coll.transform.SetAsLastSibling();
		_sc.PlayPlierCutSound ();
		tween1 = plier1.AddComponent<TweenRotation>();
		tween1.from = new Vector3(0f,0f,0f);
		tween1.to= new Vector3(0,0,-17);
		tween1.enabled = true;
		tween1.duration = 0.2f;
		// PingPong with a 0.2s duration swings this half to -17 degrees and back, and plier2
		// mirrors it at +17.
		tween1.style = UITweener.Style.PingPong;

		tween2 = plier2.AddComponent<TweenRotation>();
		tween2.from= new Vector3(0f,0f,0f);
		tween2.to= new Vector3(0,0,17);
		tween2.enabled = true;
		tween2.duration = 0.2f;
		tween2.style=UITweener.Style.PingPong;
		coll.transform.GetChild (0).gameObject.SetActive (true);
		yield return new WaitForSeconds (0.4f);
		_sc.PlayPlierCutSound ();
		yield return new WaitForSeconds(0.4f);
		// Fresh tweens are added on every cut and destroyed here 0.8s later, so they do not pile
		// up.
		Destroy (tween1);
		Destroy (tween2);
		moving_tool.tag = "MovingToolsTag";
		gameObject.GetComponent <BoxCollider2D> ().enabled = true;

		// Only the eleventh cut passes. The pliers are untagged again so that dragging stops.
		if (collision == 11) {
			pColliderParent = coll.transform.parent.gameObject;
			_manager.PlayFinishParticles (pColliderParent, new Vector3 (0f, -100f, -10f));
			gameObject.tag = "Untagged";
			moving_tool.tag = "Untagged";
			StartCoroutine (PlierBack ());
		}
	}
		
	IEnumerator PlierBack()
	{
		yield return new WaitForSeconds (0.5f);
		gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25f, "islocal", true));
		Invoke ("ChangeImages", 0.25f);
		skeleton.tag = "MoveToolTag";
		skeleton.transform.parent = pColliderParent.transform;
		_tray.StartCoroutine ("BringTray",0.25f);
	}

	public void BeginDrag()
	{
		if (gameObject .tag!="Untagged") 
		{	
			gameObject.GetComponent <TweenScale> ().enabled = false;
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive (true);
			// plier_hints needs at least eleven entries.
			for (int a = 0; a < 11; a++) 
				plier_hints [a].SetActive (true);
		}
	}

	public void Drag()
	{
		// The first branch moves the pliers before the first cut. After that cut the object stays
		// untagged, and the second branch follows the mouse while the child is tagged.
		if (gameObject .tag!="Untagged")  
		{
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}

		if (moving_tool .tag!="Untagged") 
		{
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void EndDrag()
	{
		// After the first cut the object is untagged, so releasing no longer sends the pliers
		// back.
		if (gameObject .tag!="Untagged") 
		{
			gameObject.GetComponent <TweenScale> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.21f);
			for (int a = 0; a < 11; a++) 
				plier_hints [a].SetActive (false);
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
		gameObject.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
	}
}
