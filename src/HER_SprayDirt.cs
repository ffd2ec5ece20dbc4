/*
 * Spray target: HintRemoved disables its collider and hides its hint. ImageFadeOut fades the image
 * to transparent over one second, then uses Invoke to show the particle object with its sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class HER_SprayDirt : MonoBehaviour {

	public GameObject hint,particle;
	public BoxCollider2D _boxCollider2D;
	public Image imgOfThis;

	SoundController _sc;
	// Use this for initialization
	void Start () {
		_sc = FindObjectOfType<SoundController> ();
	}

	// Update is called once per frame
	void Update () {

	}

	public void HintRemoved() {
		_boxCollider2D.enabled = false;
		hint.SetActive (false);
	}

	public void ImageFadeOut() {
		imgOfThis.CrossFadeAlpha (0, 1f, true);
		Invoke ("EnableParticle", 1f);
	}

	public void EnableParticle() {
		particle.SetActive (true);
		_sc.particlesEffect ();
	}
}
