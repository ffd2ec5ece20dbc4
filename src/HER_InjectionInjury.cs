/*
 * Injection target: when a collider named "InjectionTool" enters, it hides its hint and disables
 * its own collider so it reacts once. EnableParticle shows the particle object and plays the
 * particle sound.
 */
using UnityEngine;

public class HER_InjectionInjury : MonoBehaviour {

	public GameObject hint, particle;
	public BoxCollider2D _boxCollider2D;
	SoundController _sc;
	// Use this for initialization
	void Start () {
		_sc = FindObjectOfType<SoundController> ();
	}

	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.name == "InjectionTool") {
			hint.SetActive (false);
			_boxCollider2D.enabled = false;
		}
	}

	public void EnableParticle() {
		particle.SetActive (true);
		_sc.particlesEffect ();
	}
}
