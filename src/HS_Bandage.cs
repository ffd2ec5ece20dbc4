/*
 * Drives a bandage tool that the player drags from the bottom tray onto bandage targets, where it
 * wraps the target and then returns to the tray. BeginDrag, Drag and EndDrag handle one drag.
 * Contact with a "BandageColliderTag" collider takes over from the drag: it attaches the tool to
 * the target and starts BandageAnimation, which sends the tool back through BandageBack. The
 * "Untagged" tag and the canBegin and canDrag flags stop a new drag while the tool is away or
 * returning. The seventh finished wrap hands off to HS_Tools for particles and a popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HS_Bandage : MonoBehaviour
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;

	public Vector3 returnPosition;

	public GameObject[] bandage_hints;

	/// <summary>
	/// Counts wraps started by this tool; the finish branch checks for exactly 7, the same as the
	/// number of hints shown.
	/// </summary>
	int bandaged;
	HS_Tools _manager;
	SoundController _sc;

	bool canDrag;
	bool canBegin = true;
	
// Use this for initialization
	void Start ()
	{
		tray_img = gameObject.GetComponent<Image> ();
		moving_tool = gameObject.transform.GetChild (0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<HS_Tools> ();
		_sc = FindObjectOfType<SoundController>();
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.tag == "BandageColliderTag") {
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.tag = "Untagged";
			canBegin = false;
			canDrag = false;
			// Reparenting before the local MoveTo to (0,0,0) snaps the tool onto the target's
			// origin, and SetAsLastSibling draws the target above its siblings.
			gameObject.transform.parent = collider.transform;
			collider.transform.SetAsLastSibling ();
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 0.1f, "islocal", true));
			StartCoroutine ("BandageAnimation", collider.GetComponent<Image> ());
			collider.transform.GetChild (0).GetComponent<Image> ().enabled = false;
		}
	}

	IEnumerator BandageAnimation (Image bandage)
	{
		bandaged++;
		yield return new WaitForSeconds (0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-135, -18, 0), "time", 0.1f, "islocal", true,
			"easetype", iTween.EaseType.linear));
		_sc.PlayBandageSound ();
		yield return new WaitForSeconds (0.1f);
		// Eleven 0.1 s steps each add 0.15 to the fill while the tool sweeps across. Unity clamps
		// fillAmount at 1, so a fill that starts empty is full by the seventh step (7 × 0.15 =
		// 1.05).
		for (int i = 0; i<11; i++) {
			yield return new WaitForSeconds (0.1f);
			bandage.fillAmount += 0.15f;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (325, 35, 0), "time", 0.8f, "islocal", true,
				"easetype", iTween.EaseType.linear));
		}
		yield return new WaitForSeconds (0.3f);
		BandageBack ();
		if (bandaged == 7) {
			_manager.PlayFinishParticles(bandage.transform.parent.gameObject, new Vector3 (0, -130, -10));
			_manager.Invoke ("ShowWellDonePopup", 2f);
		} 
	}

	void BandageBack ()
	{
		gameObject.tag = "MoveToolTag";
		gameObject.transform.parent = bottom_tray.transform;
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25f, "islocal", true));
		Invoke ("ChangeImages", 0.25f);
		Invoke ("EnableTool", 0.25f);
	}

	public void BeginDrag ()
	{
		// canBegin stays false from here until EnableTool runs 0.25 s after the tool is back, so a
		// second press during the return is ignored.
		if (gameObject.tag != "Untagged" && canBegin) {
			canBegin = false;
			gameObject.GetComponent<TweenScale> ().enabled = false;
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive (true);
			for (int i = 0; i < 7; i++) {
				bandage_hints [i].SetActive (true);
			}
			canDrag = true;
		}
	}

	public void Drag ()
	{
		if (gameObject.tag != "Untagged" && canDrag) {
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y,
				10));
		}
	}

	public void EndDrag ()
	{
		if (gameObject.tag != "Untagged") {
			gameObject.GetComponent<TweenScale> ().enabled = true;
			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.21f);
			Invoke ("EnableTool", 0.25f);
			for (int i = 0; i < 7; i++) {
				bandage_hints [i].SetActive (false);
			}
		}
	}

	void ChangeImages ()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
		gameObject.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
		moving_tool.GetComponent<Image> ().enabled = true;
	}

	void EnableTool ()
	{
		canBegin = true;
	}
}
