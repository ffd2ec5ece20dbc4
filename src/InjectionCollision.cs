/*
 * An injection tool that works in two steps. On touching an "InjectionCollider", the syringe snaps
 * into the target and arms the piston by tagging it "MoveTool" and showing tapTrigger.
 * TapInjection then presses the piston, and ResetInjection restores it and counts the target. It
 * then re-enables dragging or, after totalCollision targets, returns the tool and has G1_Manager
 * unlock the next one.
 */
using UnityEngine;
using System.Collections;

public class InjectionCollision : MonoBehaviour {

	public GameObject piston;
	private Vector3 pistonPosition;
	public int currentCollision,totalCollision;

	private float colliderRot;
	public GameObject tapTrigger;
	// Use this for initialization
	void Start () {
		// The piston's resting local position is captured once, so each reset returns it to the
		// same place.
		pistonPosition = piston.transform.localPosition;

	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.name == "InjectionCollider") {
			gameObject.tag = "Untagged";
			collider.enabled = false;
			collider.transform.parent.FindChild ("hint").GetComponent<UnityEngine.UI.Image> ().enabled = false;
			// The target's z angle is kept so ResetInjection can counter-rotate the syringe by it.
			colliderRot = collider.transform.localRotation.eulerAngles.z;
			GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0, -40, 0f), "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear));
			// The 0.1 s delay starts the rotation just as the 0.1 s move finishes.
			iTween.RotateTo(gameObject,iTween.Hash("z",0,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.linear,"delay",0.1f));
			piston.tag = "MoveTool";
			tapTrigger.SetActive (true);
			collider.transform.parent.SetAsLastSibling ();
		}
	}

	public void TapInjection(){
		// The piston tag works as a one-shot flag: clearing it on the first tap keeps a second tap
		// from starting another reset.
		if (piston.tag == "MoveTool") {
			tapTrigger.SetActive (false);
			piston.tag = "Untagged";
			SoundController._SC.PlayInjectionInsertSound ();
			iTween.MoveTo (piston, iTween.Hash ("y", -30f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));

			StartCoroutine (ResetInjection());
		}
	}

	/// <summary>
	/// Timeline from the tap: the press runs for 0.5 s, the piston returns at 1.0 s over 0.2 s, the
	/// syringe turns back at 1.4 s, and the count and bar update at 1.5 s.
	/// </summary>
	IEnumerator ResetInjection () {

		yield return new WaitForSeconds (1f);

		iTween.MoveTo (piston, iTween.Hash ("position", pistonPosition, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds (0.4f);

		iTween.RotateTo(gameObject,iTween.Hash("z",colliderRot*-1,"time",0.1f,"islocal",true,"easetype",iTween.EaseType.linear));

		yield return new WaitForSeconds (0.1f);

		currentCollision++;

		ToolBar.instance.FillBar (currentCollision);

		// Until the last target, the tag, canBegin and collider are restored so the player can
		// drag the syringe to the next target.
		if (currentCollision != totalCollision) {
			gameObject.tag = "MoveTool";
			GetComponent<MoveTool> ().canBegin = true;
			GetComponent<BoxCollider2D> ().enabled = true;
		}else {
			SoundController._SC.particlesEffect ();
			GetComponent<MoveTool> ().Invoke ("MoveBack", 0.5f);
			G1_Manager.instance.Invoke ("EnableTool", 0.5f);
		}
	}
}
