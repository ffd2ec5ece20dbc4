/*
 * Clears the injury by hiding its hint, showing the paste and fading both images to transparent
 * over 1.5 seconds, then enabling the particle with its sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class HER_TubeInjury : MonoBehaviour {
	public GameObject hint;
	public GameObject particle;

	public BoxCollider2D _boxCollider2D;
	public Image imgOfThis,imgOfPaste;
	private SoundController _sc;

	private void Start () {
		_sc = FindObjectOfType<SoundController>();
	}
	
	private void Update () {
	
	}

	public void EnableParticle(){
		particle.SetActive(true);
		_sc.particlesEffect();
	}

	public void EnablePaste(){
		_sc.PlayPyodineSound();
		hint.SetActive(false);
		imgOfPaste.gameObject.SetActive(true);
		imgOfThis.CrossFadeAlpha(0, 1.5f, true);
		imgOfPaste.CrossFadeAlpha(0f, 1.5f, true);
		// The delay matches the 1.5 second fade, so the particle appears as the fade ends.
		Invoke("EnableParticle",1.5f);
	}
}
