/*
 * A gel tool that snaps into a "GellCollider" target on contact and plays the target's
 * "GelAnimation". Afterwards it either frees itself for the next target or, once totalCollisions
 * targets are done, returns to its slot and has G1_Manager unlock the next tool. ToolBar is
 * updated after every target.
 */
using UnityEngine;
using System.Collections;

public class GellCollision : MonoBehaviour {

	public int totalCollisions,currentCollision;

	private float colliderRot;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D collider){
		if (collider.name == "GellCollider") {
			SoundController._SC.Invoke("PlayMedicineSound",0.5f);
			// Turning off the target's collider makes each target count once. Clearing the tool's
			// own collider and tag stops it from triggering or being dragged while it animates.
			collider.enabled = false;
			// The target's z angle is saved so the tool can be turned back by its negative once
			// the animation ends.
			colliderRot = collider.transform.localRotation.eulerAngles.z;

			GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.tag = "Untagged";
			collider.transform.parent.FindChild ("hint").GetComponent<UnityEngine.UI.Image> ().enabled = false;
			// After reparenting, the (27, 27) position and the 0 rotation are relative to the
			// target.
			gameObject.transform.parent = collider.transform;

			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (27f, 27f, 0f), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
			iTween.RotateTo(gameObject,iTween.Hash("z",0,"time",0.5f,"islocal",true));

			// Moving the target's parent to the last sibling draws it above the other UI siblings.
			collider.transform.parent.SetAsLastSibling ();

			StartCoroutine (GelAnimation(collider.transform));
		}
	}

	IEnumerator GelAnimation (Transform collider) {

		// The 0.5 s wait matches the snap tween, so the gel animation starts once the tool is
		// seated.
		yield return new WaitForSeconds (0.5f);

		collider.GetComponent<Animation> ().Play ("GelAnimation");

		yield return new WaitForSeconds (1.1f);
		iTween.RotateTo(gameObject,iTween.Hash("z",colliderRot*-1,"time",0.3f,"islocal",true));

		currentCollision++;

		// currentCollision rises by one per target, so it equals totalCollisions exactly on the
		// last target.
		if (currentCollision != totalCollisions) {
			gameObject.tag = "MoveTool";
			GetComponent<BoxCollider2D> ().enabled = true;
			GetComponent<MoveTool> ().canBegin = true;
		}else {
			SoundController._SC.particlesEffect ();
			GetComponent<MoveTool> ().Invoke ("MoveBack", 0.5f);
			G1_Manager.instance.Invoke ("EnableTool", 0.5f);
		}

		ToolBar.instance.FillBar (currentCollision);


	}
}
