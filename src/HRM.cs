/*
 * Shows hrmValue, then from 1 s on replaces it every 5 s with a random nearby whole number.
 */
using UnityEngine;
using UnityEngine.UI;

public class HRM : MonoBehaviour {

	Text hrmText;
	public int hrmValue;

	int hrm_min, hrm_max;
	// Use this for initialization
	void Start () {
		hrmText = GetComponent<Text> ();
		hrmText.text = hrmValue.ToString ();
		hrm_min = hrmValue - 5;
		hrm_max = hrmValue + 5;
		InvokeRepeating ("ChangeHRM", 1f, 5f);
	}

	public void ChangeHRM ()
	{
		// Integer Random.Range excludes its upper bound: for hrmValue 72 the results run from 67
		// to 76.
		int curr_hrm = Random.Range (hrm_min, hrm_max);
		hrmText.text = curr_hrm.ToString ();

	}
}
