/*
 * Wipes "blood" spots: each trigger entry lowers a spot's alpha by 0.2. Below 0.01, reached after
 * five entries from full alpha, the spot's collider and hint are turned off and the spot is
 * counted. At totalCollision spots, the tool returns and G1_Manager unlocks the next tool.
 */
using UnityEngine;
using UnityEngine.UI;
public class TissueCollider : MonoBehaviour {

	private Image blood;
	private Color bloodColor;

	public int collisionNo,totalCollision;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name == "blood")
		{
		SoundController._SC.PlayCottonBudrubbingSound ();
			blood = collider.GetComponent<Image> ();
			bloodColor = blood.color;

			bloodColor.a -= 0.2f;
			blood.color = bloodColor;

			if (bloodColor.a < 0.01f) {
				collider.enabled = false;
				collider.transform.parent.FindChild ("hint").GetComponent<UnityEngine.UI.Image> ().enabled = false;
			}

			if (bloodColor.a < 0.01f) {
				collisionNo++;
				ToolBar.instance.FillBar (collisionNo);

				// Both the MoveBack and the EnableTool calls wait 0.5 s, so the particle effect
				// plays before the tool leaves.
				if (collisionNo == totalCollision) {
					SoundController._SC.particlesEffect ();
					gameObject.GetComponent<MoveTool> ().Invoke ("MoveBack", 0.5f);
					G1_Manager.instance.Invoke ("EnableTool", 0.5f);
				}
			}


		}
	}
}
