/*
 * A singleton progress bar for the current tool. StartBar sets the step to 1/totalCollisions, and
 * each FillBar call animates bar.fillAmount and the arrow toward collisionNo steps. ResetBar plays
 * the "ResetBar" animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class ToolBar : MonoBehaviour {

	public Image bar;
	public GameObject arrow;
	public Animation barAnim;

	private float fillAmt,fillTo;

	private float arrowStartPos;

	public static ToolBar instance;
	// Use this for initialization
	void Start () {
		arrowStartPos = arrow.transform.localPosition.y;
	}

	void Awake(){
		instance = this;
	}

	public void StartBar (int totalCollisions) {
		
		print (totalCollisions);
		// Float division: a totalCollisions of 4 gives a fillAmt of 0.25, while 0 would give
		// infinity.
		fillAmt = 1f / totalCollisions;

		print (fillAmt);
	}

	public void FillBar (int collisionNo) {
		fillTo = fillAmt * collisionNo;
		StartCoroutine (FillBar_E ());
	}

	IEnumerator FillBar_E () {
		// The arrow moves down from arrowStartPos by fillTo times twice that value, so a full bar
		// (fillTo 1) ends at -arrowStartPos. With fillAmt 0.25, the time is 25 × 0.05 = 1.25 s,
		// the same as the loop below.
		iTween.MoveTo (arrow,iTween.Hash("y", arrowStartPos - fillTo * (arrowStartPos*2), "time", (Mathf.FloorToInt (fillAmt / 0.01f) * 0.05f),"islocal",true,"easetype",iTween.EaseType.linear));

		// The loop adds one fillAmt in 0.01 steps, one step per 0.05 s. With fillAmt 1/3 it takes
		// 33 steps, adding 0.33, and the check below tops the bar up to fillTo.
		for (int i = 0; i < Mathf.FloorToInt (fillAmt/0.01f); i++) {
			bar.fillAmount += 0.01f;
			yield return new WaitForSeconds (0.05f);
	
		}

		if (bar.fillAmount < fillTo) {
			bar.fillAmount = fillTo;
		}

	}

	public void ResetBar () {
		barAnim.Play ("ResetBar");
	}

	void DisableAnimatior() {
		barAnim.enabled = false;
	}
}
