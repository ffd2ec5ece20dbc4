/*
 * Shows the stored XP in the Text on this object. Through the static instance set in Awake, other
 * code can add 10 XP, which is saved with MyUtils, redrawn and given a quick grow-and-shrink
 * pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XP : MonoBehaviour {

	public Text XPtext;

	public static XP instance;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		
		// Overwrites any XPtext assigned in the Inspector.
		XPtext = GetComponent<Text>();

		XPtext.text = MyUtils.GetInt(MyConstants.XP).ToString();

	}
	
	public void IncreaseXP () {
		int xp =  MyUtils.GetInt(MyConstants.XP);
		// For example, a stored 40 becomes 50.
		xp += 10;
		print(xp);
		MyUtils.SetInt(MyConstants.XP, xp);

		XPtext.text = xp.ToString();

		StartCoroutine(XPAnim());
	}

	IEnumerator XPAnim () {
		iTween.ScaleTo(XPtext.gameObject, iTween.Hash( 
			"scale", new Vector3(2, 2, 2), "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
		// Waits 0.2 s so the 0.15 s grow finishes before the shrink back to 1.
		yield return new WaitForSeconds(0.2f);
		iTween.ScaleTo(XPtext.gameObject, iTween.Hash( 
			"scale", new Vector3(1, 1, 1),"time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));

	}

}
