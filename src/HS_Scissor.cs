/*
 * Lets the player drag scissors from the bottom tray and make four cuts on targets tagged
 * "ScissorColliderTag". Each hit disables the target's collider and the scissors' own, attaches
 * the scissors to the target and runs ScissorAnimation, which swings the blades and reveals the
 * cut. Before the fourth cut the scissors are made draggable again. On the fourth, the heartbeat
 * stops, the cut group moves under heartParent, and ScissorBack returns the scissors and starts
 * BringTools_2 on HS_Tools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HS_Scissor : MonoBehaviour 
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;
	public GameObject scissor1,scissor2;
	public GameObject heartParent;
	public Vector3 returnPosition;

	TweenRotation tween1;
	TweenRotation tween2;

	/// <summary>
	/// Each hit target has its collider disabled, so each target counts once.
	/// </summary>
	int cut;

	Heart_Animation _heart;
	HS_Tools _manager;
	SoundController _sc;

	GameObject sCollider_parent;

	void Start () 
	{
		tray_img = gameObject.GetComponent <Image>	();
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_heart = FindObjectOfType<Heart_Animation> ();
		_manager = FindObjectOfType<HS_Tools>();
		_sc=FindObjectOfType<SoundController>();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "ScissorColliderTag")
		{
			cut++;
			gameObject .tag="Untagged";
			moving_tool.tag = "Untagged";
			// Moves the hit target to the end of its sibling list so it draws on top.
			collider.transform.SetAsLastSibling ();
			collider.GetComponent <BoxCollider2D> ().enabled = false;
			gameObject.GetComponent <BoxCollider2D>().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(30f,-100f,0f), "time",0.1f, "islocal", true));
			StartCoroutine (ScissorAnimation(collider.gameObject));
			collider.transform.GetChild (1).GetComponent <Image> ().enabled = false;
		}
	}

	/// <summary>
	/// The two cut sounds play 0.5s and 0.9s after the hit, and the blade tweens are destroyed at
	/// 1.3s.
	/// </summary>
	IEnumerator ScissorAnimation(GameObject coll)
	{
		yield return new WaitForSeconds (0.5f);
		_sc.PlayScissorCuttingSound ();
		tween1 = scissor1.AddComponent<TweenRotation>();
		tween1.from = new Vector3(0f,0f,0f);
		tween1.to= new Vector3(0,0,-15);
		tween1.enabled = true;
		tween1.duration = 0.2f;
		tween1.style = UITweener.Style.PingPong;

		tween2 = scissor2.AddComponent<TweenRotation>();
		tween2.from= new Vector3(0f,0f,0f);
		// PingPong over 0.2s swings each blade 15 degrees and back, in opposite directions.
		tween2.to= new Vector3(0,0,15);
		tween2.enabled = true;
		tween2.duration = 0.2f;
		tween2.style=UITweener.Style.PingPong;
		coll.transform.GetChild (0).GetComponent <Image>().enabled=true;
		yield return new WaitForSeconds (0.4f);
		_sc.PlayScissorCuttingSound ();
		yield return new WaitForSeconds(0.4f);
		Destroy (tween1);
		Destroy (tween2);

		if (cut == 4) 
		{
			sCollider_parent= coll.transform.parent.gameObject;
			_manager.PlayFinishParticles (sCollider_parent, new Vector3 (0f, -50f, -10f));
			StartCoroutine (ScissorBack ());
			_heart.StopHeartBeat();
			// Reparents the target's parent, so the whole group of targets, not just the hit one,
			// moves under heartParent.
			coll.transform.parent.parent = heartParent.transform;
			_manager.StartCoroutine ("Pop",this.gameObject);
		} 
		else 
		{
			gameObject.GetComponent <BoxCollider2D>().enabled=true;
			// Only the child is re-tagged, so Drag's second branch follows the mouse while the
			// object itself stays untagged.
			moving_tool.tag="MoveToolTag";
		}
	}

	IEnumerator ScissorBack()
	{
		yield return new WaitForSeconds (0.5f);
		gameObject.transform.parent = bottom_tray.transform;
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25f, "islocal", true));
		Invoke ("ChangeImages", 0.25f);
		// BringTools_2 starts once the 0.25s return tween and ChangeImages have finished.
		yield return new WaitForSeconds (0.25f);
		_manager.StartCoroutine ("BringTools_2");
	}

	public GameObject[] scissor_hints;

	public void BeginDrag()
	{
		if (gameObject .tag!="Untagged") 
		{	
			gameObject.GetComponent <TweenScale> ().enabled = false;
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive (true);
			// scissor_hints needs at least four entries.
			for (int a = 0; a < 4; a++) 
				scissor_hints [a].SetActive (true);

			// Removes an iTween on this object so that a running return tween does not pull the
			// scissors while they are being dragged.
			DestroyImmediate (GetComponent <iTween>());
		}
	}

	public void Drag()
	{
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
		if (gameObject .tag!="Untagged") 
		{
			gameObject.GetComponent <TweenScale> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.21f);
			for (int a = 0; a < 4; a++) 
				scissor_hints [a].SetActive (false);
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
		gameObject.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
	}
}
