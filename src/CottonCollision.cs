/*
 * Each trigger entry by a "gel" object fades it, and the sibling at its parent's index 0, by 0.2
 * alpha. A spot counts as cleaned once the gel is nearly transparent. After totalCollision spots,
 * the tool returns and G1_Manager unlocks the next tool.
 */
using UnityEngine;
using UnityEngine.UI;
public class CottonCollision : MonoBehaviour {

	private Image gel, cut;
	private Color gelColor, cutColor;
	public int collisionNo,totalCollision;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name == "gel")
		{
			SoundController._SC.PlayCottonBudrubbingSound ();
			gel = collider.GetComponent<Image> ();
			cut = collider.transform.parent.GetChild (0).GetComponent<Image> ();
			gelColor = gel.color;
			cutColor = cut.color;

			// From full alpha 1.0, five entries bring alpha to about 0. The 0.01 threshold absorbs
			// float error, and the collider is then turned off so that spot never counts twice.
			gelColor.a -= 0.2f;
			gel.color = gelColor;

			cutColor.a -= 0.2f;
			cut.color = cutColor;

			if (gelColor.a < 0.01f) {
				collider.enabled = false;
			}

			if (gelColor.a < 0.01f) {
				collisionNo++;
				ToolBar.instance.FillBar (collisionNo);

				// The name was already checked to be "gel", so the hint under the collider's
				// grandparent is the one hidden.
				if (collider.name == "gel") {
					collider.transform.parent.parent.FindChild ("hint").GetComponent<Image> ().enabled = false;
				} else {
					collider.transform.parent.FindChild ("hint").GetComponent<Image> ().enabled = false;
				}

				if (collisionNo == totalCollision) {
					SoundController._SC.particlesEffect ();
					gameObject.GetComponent<MoveTool> ().Invoke ("MoveBack", 0.5f);
					G1_Manager.instance.Invoke ("EnableTool", 0.5f);
				}
			}


		}
	}
}
