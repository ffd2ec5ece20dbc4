using UnityEngine;

/// <summary>
/// A very simple script that can toggle the active state of an object on and off.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// Always sets the target to state rather than flipping it. A null target is ignored.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
