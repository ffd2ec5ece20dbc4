/*
 * Lets the player drag a tissue over a bloody area to wipe it. Each trigger entry with the object
 * named knife_blood lowers the blood image's alpha by 0.05 and raises a bloodied-tissue image by
 * the same amount. When the blood is fully faded, the tissue is locked, popped and returned to its
 * tray, particles play, and HS_Tools enables another tool. canBegin and canDrag keep a new drag
 * from starting until the previous release has settled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HS_Tissue : MonoBehaviour 
{
	GameObject bottom_tray;
	Image tray_img;
	GameObject moving_tool;

	public Vector3 returnPosition;

	GameObject tissue_collider;
	public Image blood_img;
	public Image bloodytissue_img;
	Color blood_color;
	Color tissue_color;

	bool wiped;
	HS_Tools _manager;

	public GameObject hint;

	SoundController _sc;

	bool canDrag;
	bool canBegin = true;

	void Start()
	{
		tray_img = gameObject.GetComponent<Image> ();
		moving_tool = gameObject.transform.GetChild (0).gameObject;
		bottom_tray = gameObject.transform.parent.gameObject;
		blood_color = blood_img.color;
		tissue_color = bloodytissue_img.color;
		// The bloodied-tissue image starts fully transparent and gains alpha as the blood loses
		// it.
		tissue_color.a = 0f;
		bloodytissue_img.color = tissue_color;
		bloodytissue_img.enabled = true;
		_manager = FindObjectOfType<HS_Tools> ();

		_sc = FindObjectOfType<SoundController> ();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.name == "knife_blood")
		{
			tissue_collider = collider.gameObject;

			if (blood_color.a <= 1f)
			{
				if(_sc._cottonBudRubbingSound.isPlaying == false)
				{
					_sc.PlayCottonBudrubbingSound ();
				}

				// The fade only moves on each new trigger entry, not while the tissue stays
				// inside, so from an alpha of 1 about twenty separate passes clear the blood.
				blood_color.a -= 0.05f;
				blood_img.color = blood_color;

				tissue_color.a += 0.05f;
				bloodytissue_img.color = tissue_color;

				// wiped makes the finishing steps run only once, even if later entries keep
				// lowering the alpha.
				if (blood_color.a <= 0f && wiped == false) {
					print ("Blood wiped out!");
					hint.SetActive (false);
					wiped = true;
					gameObject.tag = "Untagged";
					// Pop is started by name on HS_Tools, so it runs on the manager rather than on
					// this object.
					_manager.StartCoroutine ("Pop", gameObject);
					_manager.PlayFinishParticles (tissue_collider, new Vector3 (0f, 0f, -10f));
					StartCoroutine (TissueBack ());
				}
			}
		}
	}

	IEnumerator TissueBack()
	{
		yield return new WaitForSeconds (0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.5f, "islocal", true));
		// ChangeImages runs 0.25 s in, midway through the 0.5 s return tween.
		Invoke ("ChangeImages", 0.25f);
		_manager.EnableTool (4);
	}

	public void BeginDrag()
	{
		if (gameObject.tag != "Untagged" && canBegin) {
			canBegin = false;
			gameObject.GetComponent<TweenScale> ().enabled = false;
			gameObject.transform.localScale = Vector3.one;
			tray_img.enabled = false;
			moving_tool.SetActive (true);
			hint.SetActive (true);
			canDrag = true;
		}
	}

	public void Drag()
	{
		if (gameObject.tag != "Untagged" && canDrag) {
			gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void EndDrag()
	{
		if (gameObject.tag != "Untagged") {
			canDrag = false;
			gameObject.GetComponent<TweenScale> ().enabled = true;

			iTween.MoveTo (gameObject, iTween.Hash ("position", returnPosition, "time", 0.25, "islocal", true));
			// canBegin returns 0.25 s after release, when the return tween ends, so a new drag
			// cannot begin mid-return.
			Invoke ("EnableTool", 0.25f);
			Invoke ("ChangeImages", 0.21f);
			hint.SetActive (false);
		}
	}

	void ChangeImages()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);
		// Half scale is the tissue's resting size in the tray; BeginDrag sets it back to full
		// scale.
		gameObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
	}

	void EnableTool()
	{
		canBegin = true;
	}
}
