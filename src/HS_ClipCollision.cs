/*
 * Counts clip placements. Each contact with a "ClipColliderTag" target swaps that target's child
 * images to the placed look and disables its collider, so each target counts once. The eleventh
 * placement ends the step: the parent tray is untagged, the tool is recentred and tool 5 is
 * enabled through HS_Tools. The clip and plier colliders are also moved under skeletonParent, and
 * finish particles and a sound are played.
 */
using UnityEngine;
using UnityEngine.UI;
public class HS_ClipCollision : MonoBehaviour {
	GameObject tray_clip;

	int clip;
	HS_Tools 							_manager;
	public GameObject 					clipcoll;
	public GameObject 					pliercoll;
	public GameObject 					skeletonParent;

	SoundController 					_sc;
	// Use this for initialization
	void Start () {
		tray_clip = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		_sc = FindObjectOfType<SoundController>();
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.tag == "ClipColliderTag") {
			print ("clip collision");
			clip++;
			gameObject.GetComponent<Image> ().enabled = false;
			collider.transform.GetChild (0).GetComponent<Image> ().enabled = true;
			collider.transform.GetChild (1).GetComponent<Image> ().enabled = false;

			collider.GetComponent<BoxCollider2D> ().enabled = false;

			if (clip == 11) {
				tray_clip.tag = "Untagged";
				gameObject.transform.localPosition = Vector3.zero;
				_manager.EnableTool (5);
				pliercoll.transform.parent = skeletonParent.transform;
				clipcoll.transform.parent = skeletonParent.transform;
				_manager.PlayFinishParticles (collider.transform.parent.gameObject, new Vector3 (0, -120, -10));
				_sc.PlayCollisionSound();
			}
		}
	}
}
