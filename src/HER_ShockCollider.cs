using UnityEngine;

/// <summary>
/// Shock target: DisableHint also disables its collider and starts the particle effect.
/// </summary>
public class HER_ShockCollider : MonoBehaviour {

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

	/// <summary>
	/// Removing the collider keeps the target from reacting again once handled.
	/// </summary>
	public void DisableHint() {
		hint.SetActive (false);
		_boxCollider2D.enabled = false;
		EnableParticle ();
	}

	public void EnableParticle() {
		particle.SetActive (true);
		_sc.particlesEffect ();
	}
}
