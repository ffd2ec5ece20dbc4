/*
 * A UI capsule that follows the mouse while dragged and slides back to returnPosition when
 * released. When its trigger meets an object named "CapsuleCollider", it clears its own tag, which
 * stops the drag handlers from acting on it. It then reparents to that object, shrinks away and
 * starts a timed sequence. In that sequence the timer slides in and spins, slides out after 10
 * seconds, and then a report popup scales in for 5 seconds before scaling back out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ANG_capsule : MonoBehaviour {
	//drag capsule
	public Vector3 returnPosition;
	GameObject bottom_tray;
	public GameObject TimerObj;
	public GameObject report;
	GameObject capsule_collider;
	SoundController _sc;
	Image tray_img;
	/// <summary>
	/// Set only by BeginDrag on a still-tagged capsule, and Drag moves the object only while this
	/// is true.
	/// </summary>
	bool canMove;
	// Use this for initialization
	void Start () {
		tray_img = gameObject.GetComponent<Image> ();

		bottom_tray = gameObject.transform.parent.gameObject;

		_sc = FindObjectOfType<SoundController> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name == "CapsuleCollider")
		{
			capsule_collider = collider.gameObject;
			// Clearing the tag locks out BeginDrag, Drag and EndDrag, so a dropped capsule can no
			// longer be dragged or sent back.
			gameObject.tag = "Untagged";
			// After reparenting, the local-space tweens below are measured relative to the
			// collider object.
			gameObject.transform.parent = collider.transform;
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			//move capsule
			iTween.MoveTo (gameObject, iTween.Hash("position" ,new Vector3(-2.6f,1.6f,0f),"time",0.3f,"islocal",true));
			// Scaling to zero over the same 0.3 seconds as the move makes the capsule vanish as it
			// arrives.
			iTween.ScaleTo (gameObject,iTween.Hash("scale",Vector3.zero,"time",0.3f,"islocal",true));
			StartCoroutine (TimerMoveIn ());
		}
	}





	/// <summary>
	/// Counted from the drop, the timer slides in at 0.5s and starts rotating at 1s. It reverses at
	/// 11s, and the popup then scales in at 11.5s and out at 16.5s.
	/// </summary>
	IEnumerator TimerMoveIn()
	{
		yield return new WaitForSeconds (0.5f);
		TimerObj.GetComponent<TweenPosition> ().enabled = true; //timer move in
		yield return new WaitForSeconds (0.5f);
		TimerObj.transform.GetChild (0).GetComponent<TweenRotation> ().enabled = true; //rotation of timer starts
		//timer watch....
		yield return new WaitForSeconds (10f);
		TimerObj.GetComponent<TweenPosition> ().PlayReverse ();
		StartCoroutine (EnablePopup ());
	}

	IEnumerator EnablePopup()
	{
		yield return new WaitForSeconds (0.5f);
		report.GetComponent<TweenScale> ().enabled = true;
		report.GetComponent<TweenScale> ().PlayForward ();//enable alert....
		yield return new WaitForSeconds (5f);
		report.GetComponent<TweenScale> ().PlayReverse ();
		yield return new WaitForSeconds (0.5f);
	
	}
		
	//for drag 
	public void BeginDrag()
	{
		if (gameObject.tag !="Untagged")
		{
			canMove = true;
			// Stops the scale animation while held, and EndDrag turns it back on.
			gameObject.GetComponent<TweenScale> ().enabled = false;
		}

	}
	public void Drag()
	{
		// The z of 10 is the distance in front of the main camera at which the mouse point is
		// placed in the world.
		if(gameObject.tag != "Untagged" && canMove == true)
		gameObject.transform.position =  Camera.main.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
	}

	public void EndDrag()
	{
		if(gameObject.tag != "Untagged" )
		{
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));//move to return target
			// 0.26 seconds lands just after the 0.25-second return tween ends.
			Invoke("ChangeImages",0.26f);
			gameObject.GetComponent<TweenScale> ().enabled = true;
		}
	}
	void ChangeImages()
	{
		tray_img.enabled = true;


	}

}
