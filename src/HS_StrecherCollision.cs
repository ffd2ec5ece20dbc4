/*
 * Places the two halves of a retractor and animates the wound opening. When the left half hits its
 * collider, it is pinned in place, and 0.3 s later the tray is re-tagged so the right half can be
 * dragged. When the right half hits its collider, StrecherAnimation spreads both halves apart in
 * five steps while widening the wound and heart images. CloseStrecher reverses those steps, plays
 * particles, slides the halves off screen and starts the BringTools_3 coroutine on HS_Tools.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HS_StrecherCollision : MonoBehaviour 
{
	GameObject tray_strecher;
	public GameObject s_left;
	public GameObject s_right;

	public Image yellowheart_img;
	public Image openwound_img;

	HS_Tools _manager;
	SoundController _sc;

	void Start()
	{
		tray_strecher = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		_sc = FindObjectOfType<SoundController> ();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.name == "StrecherCollider_left" && gameObject.name == "strecher_left")
		{
			_sc.PlayCollisionSound ();

			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.parent = collider.transform;
			// Setting isLeftDone switches HS_Strecher to the right half; EnableTrayStrecher sets
			// it again when it restores the tag.
			tray_strecher.GetComponent<HS_Strecher>().isLeftDone = true;
			// Clearing the tray tag blocks further drags until EnableTrayStrecher restores it 0.3
			// s later.
			tray_strecher.tag = "Untagged";
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-240f, -35f, 0f), "time", 0.2f, "islocal", true));
			Invoke ("EnableTrayStrecher", 0.3f);

			// Hides the collider's first child as the half is placed.
			collider.transform.GetChild (0).gameObject.SetActive (false);
		}

		else if(collider.name == "StrecherCollider_right" && gameObject.name == "strecher_right")
		{
			_sc.PlayCollisionSound ();

			print ("Strecher Collision!");
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			tray_strecher.tag = "Untagged";
			gameObject.transform.parent = collider.transform;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (240f, -35f, 0f), "time", 0.1f, "islocal", true));
			StartCoroutine (StrecherAnimation ());

			collider.transform.GetChild (0).gameObject.SetActive (false);
		}
	}
		
	IEnumerator StrecherAnimation()
	{
		// Each of the five steps, 0.5 s apart, moves each half 34 units outward and widens the
		// wound image by 120.6 and the heart image by 76.8. After the loop each half is 170 units
		// further out, and the widths have grown by 603 and 384.
		for (int i = 0; i < 5; i++) 
		{
			yield return new WaitForSeconds (0.5f);
			// Each target is taken from the current local position, so the steps add up only
			// because each 0.1 s tween ends before the next 0.5 s step.
			iTween.MoveTo (s_left, iTween.Hash ("position", new Vector3 (s_left.transform.localPosition.x - 34f, s_left.transform.localPosition.y, 0f), "time", 0.1f, "islocal", true));
			iTween.MoveTo (s_right, iTween.Hash ("position", new Vector3 (s_right.transform.localPosition.x + 34f, s_left.transform.localPosition.y, 0f), "time", 0.1f, "islocal", true));
			openwound_img.GetComponent<RectTransform> ().sizeDelta = new Vector2 (openwound_img.GetComponent<RectTransform> ().sizeDelta.x + 120.6f, openwound_img.GetComponent<RectTransform> ().sizeDelta.y); 
			yellowheart_img.GetComponent<RectTransform> ().sizeDelta = new Vector2 (yellowheart_img.GetComponent<RectTransform> ().sizeDelta.x + 76.8f, yellowheart_img.GetComponent<RectTransform> ().sizeDelta.y); 
		}

		// The next tool is enabled only after the full opening has finished.
		_manager.EnableTool (5);
	}

	IEnumerator CloseStrecher()
	{
		yield return new WaitForSeconds (0.5f);
		// Uses the same step sizes with the opposite sign, taking back StrecherAnimation's totals
		// of 170 units per half and 603 and 384 in width.
		for (int i = 0; i < 5; i++) 
		{
			yield return new WaitForSeconds (0.5f);
			iTween.MoveTo (s_left, iTween.Hash ("position", new Vector3 (s_left.transform.localPosition.x + 34f, s_left.transform.localPosition.y, 0f), "time", 0.1f, "islocal", true));
			iTween.MoveTo (s_right, iTween.Hash ("position", new Vector3 (s_right.transform.localPosition.x - 34f, s_left.transform.localPosition.y, 0f), "time", 0.1f, "islocal", true));
			openwound_img.GetComponent<RectTransform> ().sizeDelta = new Vector2 (openwound_img.GetComponent<RectTransform> ().sizeDelta.x - 120.6f, openwound_img.GetComponent<RectTransform> ().sizeDelta.y); 
			yellowheart_img.GetComponent<RectTransform> ().sizeDelta = new Vector2 (yellowheart_img.GetComponent<RectTransform> ().sizeDelta.x - 76.8f, yellowheart_img.GetComponent<RectTransform> ().sizeDelta.y); 
		}

		_sc.particlesEffect ();

		yield return new WaitForSeconds (0.5f);
		// -916 and 950 are fixed local x targets, unlike the relative steps above.
		iTween.MoveTo (s_left, iTween.Hash ("position", new Vector3 (-916f, s_left.transform.localPosition.y, 0f), "time", 0.5f, "islocal", true));
		iTween.MoveTo (s_right, iTween.Hash ("position", new Vector3 (950f, s_left.transform.localPosition.y, 0f), "time", 0.5f, "islocal", true));

		yield return new WaitForSeconds (0.25f);

		_manager.StartCoroutine ("BringTools_3");
	}

	void EnableTrayStrecher()
	{
		// Makes the tray draggable again, now for the right half.
		tray_strecher.tag = "MoveToolTag";
		tray_strecher.GetComponent<HS_Strecher> ().isLeftDone = true;
	}
}
