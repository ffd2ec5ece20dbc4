/*
 * Slides a hand tray in and out with a TweenPosition, playing a sound each way, and passes heart
 * swapping on to Heart_Animation. BringTrayWithSkeleton makes the skeleton a draggable tool and
 * brings the tray in after 1 s. TrayBack reverses the tween and re-enables this object's collider,
 * which BringTrayWithSkeleton had disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class HS_Handtray : MonoBehaviour {
	public TweenPosition 				tween;
	public Image 						heart;
	public GameObject 					skeleton;
	public Collider2D 					SkeletonBackCollider;
	SoundController 					_sc;

	// Use this for initialization
	void Start () {
		_sc = FindObjectOfType<SoundController>();
	}
	IEnumerator BringTray (float delay)
	{
		yield return new WaitForSeconds (delay);
		tween.enabled = true;
		tween.PlayForward ();
		_sc.PlayJhilriSound();
	}

	IEnumerator TrayBack (float delay)
	{
		yield return new WaitForSeconds (delay);
		tween.PlayReverse ();
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
		_sc.PlayJhilriSound();
	}

	public void ChangeHeart ()
	{
		heart.GetComponent<Heart_Animation> ().ChangeToFreshHeart ();
	}

	public void BringTrayWithSkeleton ()
	{
		gameObject.GetComponent<BoxCollider2D> ().enabled = false;
		skeleton.SetActive (true);
		skeleton.GetComponent<BoxCollider2D> ().enabled = true;
		skeleton.tag = "MoveToolTag";
		SkeletonBackCollider.enabled = true;
		StartCoroutine (BringTray (1f));
	}
}
