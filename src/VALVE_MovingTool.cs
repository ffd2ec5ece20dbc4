/*
 * Drags a child image instead of this object. BeginDrag shows child 0 and moves the grandparent to
 * the end of its sibling list so it draws over other UI, and Drag makes the child follow the
 * mouse. EndDrag tweens the child back to returnPostion and hides it 0.26 s later.
 */
using UnityEngine;
using UnityEngine.UI;
public class VALVE_MovingTool : MonoBehaviour
{
	private GameObject moving_tool;
	public Vector3 returnPostion;
		
	private void Start ()
	{
		moving_tool = this.gameObject.transform.GetChild (0).gameObject;
	}
	
	public void BeginDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			moving_tool.GetComponent<Image> ().enabled = true;
			DestroyImmediate (GetComponent<iTween>());
			DestroyImmediate (moving_tool.GetComponent<iTween>());
			this.gameObject.transform.parent.parent.SetAsLastSibling();
		}
	}
	
	public void Drag ()
	{
		if (this.gameObject.tag != "Untagged") {
			
			moving_tool.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
			
		}
	}
	
	public void EndDrag ()
	{
		if (this.gameObject.tag != "Untagged") {
			iTween.MoveTo (moving_tool, iTween.Hash ("position", returnPostion, "time", 0.25, "islocal", true));
			Invoke ("ChangeImages", 0.26f);
		}
	}
	
	private void ChangeImages ()
	{
		moving_tool.GetComponent<Image> ().enabled = false;
	}
}
