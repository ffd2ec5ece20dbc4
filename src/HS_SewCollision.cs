/*
 * Drives a needle once it is dropped on a stitch target. Each matching trigger counts a stitch,
 * stops dragging by clearing tags, parents the needle to the target and plays a short rocking
 * animation. One script serves two needles, told apart by object name: one stitches vein targets
 * and the other stitches cut targets. After the fourth vein stitch or the seventh cut stitch, the
 * needle returns to its tray and HS_Tools is asked to enable another tool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HS_SewCollision : MonoBehaviour 
{
	GameObject tray_sew;
	/// <summary>
	/// Counts the stitches made by this needle; SewAnimation compares it against 4 or 7.
	/// </summary>
	int sew = 0;
	HS_Tools _manager;
	HS_Sew _sew;
	SoundController _sc;

	public GameObject heart;

	void Start()
	{
		tray_sew = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		_sew = FindObjectOfType<HS_Sew> ();
		_sc = FindObjectOfType<SoundController> ();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "SewVeinColliderTag" && gameObject.name == "moving_sew")
		{
			sew++;
			// Clearing both tags blocks HS_Sew and Drag until SewAnimation restores this object's
			// tag.
			tray_sew.tag = "Untagged";
			gameObject.tag = "Untagged";
			// Because the target's collider is switched off, each target can count at most one
			// stitch.
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (5f, -62f, 0f), "time", 0.4f, "islocal", true));
			StartCoroutine (SewAnimation (collider.gameObject));

			collider.transform.GetChild (1).GetComponent<Image> ().enabled = false;
			// From now on, HS_Sew shows the cut hints on later drags.
			_sew.turn = 1;
		}

		if(collider.tag == "SewCutColliderTag" && gameObject.name == "moving_stitchsew")
		{
			print ("Stitch cut collision");
			sew++;
			collider.transform.SetAsLastSibling ();
			tray_sew.tag = "Untagged";
			gameObject.tag = "Untagged";
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (5f, -62f, 0f), "time", 0.4f, "islocal", true));
			StartCoroutine (SewAnimation (collider.gameObject));

			collider.transform.GetChild (1).GetComponent<Image> ().enabled = false;
		}
	}

	IEnumerator SewAnimation(GameObject coll)
	{
		yield return new WaitForSeconds (0.2f);
		iTween.RotateTo (gameObject, iTween.Hash ("z", 12, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeInOutSine));
		_sc.PlayStitchesSound ();
		yield return new WaitForSeconds (0.11f);
		iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeInOutSine));
		coll.transform.GetChild (0).gameObject.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		// Restores a draggable tag so the next stitch can be made, unless the count check below
		// clears it again.
		gameObject.tag = "MovingToolsTag";

		if (gameObject.name == "moving_sew" && sew == 4)
		{
			gameObject.tag = "Untagged";
			tray_sew.tag = "Untagged";

			StartCoroutine (SewBack ());

			// Moves the target's parent under heart, so the stitched piece stays attached to it.
			coll.transform.parent.parent = heart.transform;

			_manager.PlayFinishParticles (coll.transform.parent.gameObject, new Vector3 (0f, -50f, -10f));
		}

		if (gameObject.name == "moving_stitchsew" && sew == 7)
		{
			gameObject.tag = "Untagged";
			tray_sew.tag = "Untagged";

			StartCoroutine (SewBack ());
			_manager.PlayFinishParticles (coll.transform.parent.gameObject, new Vector3 (0f, -200f, -10f));
		}
	}

	IEnumerator SewBack()
	{
			yield return new WaitForSeconds (0.5f);
			// The needle is parented back to the tray before the local move, so (0,0,0) means the
			// tray's own origin.
			gameObject.transform.parent = tray_sew.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0f, 0f, 0f), "time", 0.25f, "islocal", true));
			yield return new WaitForSeconds (0.25f);
			gameObject.SetActive (false);

			// The next tool to enable depends on which of the two needles has finished.
			if(gameObject.name == "moving_sew")
			{
				_manager.EnableTool (8);
			}

			else
			{
				_manager.EnableTool (12);
			}
	}

	public void Drag()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}
}
