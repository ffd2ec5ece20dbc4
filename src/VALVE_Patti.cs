/*
 * Handles the new-pipe piece: while it is dragged, the tray image is hidden and child 0 is shown,
 * and a release before contact restores both after the 0.25 s return tween. When an object named
 * bottomNewPipe touches the damaged valve, it is locked in place under emptyValve. The two
 * attachedClips images are then hidden and the VALVE_Tools manager enables tool 5. Clearing the
 * tag to Untagged ends all further drag handling.
 */
using UnityEngine;
using UnityEngine.UI;
public class VALVE_Patti : MonoBehaviour
{
	public Vector3 returnPosition;
	private Image tray_img;
	private GameObject moving_tool;
	private GameObject bottom_tray;
	public GameObject emptyValve;
	private GameObject valve_Collider;
	public GameObject[] attachedClips;
	private VALVE_Tools _manager;
	private SoundController _sc;
	private bool canMove;
	private void Start ()
	{
		tray_img = this.gameObject.GetComponent<Image> ();
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
		bottom_tray = this.gameObject.transform.parent.gameObject;
		_manager = FindObjectOfType<VALVE_Tools> ();
		_sc = FindObjectOfType<SoundController> ();
	}
	
	private void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.name == "damagedValve" && this.gameObject.name == "bottomNewPipe") {
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			// Both colliders are switched off so neither this piece nor its child can trigger the
			// valve contact again.
			moving_tool.GetComponent<BoxCollider2D> ().enabled = false;
			this.gameObject.tag = "Untagged";
			// Assigning parent keeps the world position, so the local MoveTo below then slides the
			// piece to a point relative to emptyValve.
			this.transform.parent=emptyValve.transform;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", new Vector3 (3.1f, 1.6f, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.RotateTo (this.gameObject, iTween.Hash ("z", 357f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));						
			valve_Collider = collider.gameObject;		
			_manager.DisbaleHint (0);
			_manager.EnableTool (5);
			attachedClips[0].GetComponent<Image>().enabled=false;
			attachedClips[1].GetComponent<Image>().enabled=false;
			_sc.PlayCollisionSound();

		}
	}

	public void BeginDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			tray_img.enabled=false;
			moving_tool.SetActive(true);
			canMove = true;
			_manager.ShowHint (0);
			DestroyImmediate (GetComponent<iTween>());		
		
		}
	}
	
	public void Drag ()
	{
		if (this.gameObject.tag != "Untagged" && canMove) {
			
			this.gameObject.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
			
		}
	}
	
	public void EndDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", this.returnPosition, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.26f);
			_manager.DisbaleHint (0);
		}
	}
	
	private void ChangeImages ()
	{
		tray_img.enabled = true;
		moving_tool.SetActive (false);		
	}
}
