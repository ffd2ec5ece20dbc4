/*
 * Drags a tool while swapping its images: drag start hides the tray image and shows the child
 * image. 0.23 s after release, near the end of the 0.25 s return tween, they swap back. A tag of
 * "Untagged" blocks all of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VALVE_TouchTools2 : MonoBehaviour {

	public GameObject GameManager;

	public Vector3 returnPosition;

	Image trayImage;
	Image movingImage;

	// Use this for initialization
	void Start () {

		trayImage = gameObject.GetComponent<Image>();
		// Needs at least one child with an Image.
		movingImage = gameObject.transform.GetChild(0).GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BeginDrag(){

		 if(gameObject.tag != "Untagged"){
		trayImage.enabled = false;
		movingImage.enabled = true;
		}
		
	
	}

	public void Drag () {

		 if(gameObject.tag != "Untagged"){
			print("Drag");
			gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 
			Input.mousePosition.y, 10));

		}
	}
	public void EndDrag () {
		 if(gameObject.tag != "Untagged"){
			iTween.MoveTo(gameObject, iTween.Hash( 
				"position", returnPosition, "time", 0.25, "islocal", true));
			
			Invoke("ChangeImages", 0.23f);
			}
	}

	public void ChangeImages () {
		
		movingImage.enabled = false;
		trayImage.enabled = true;
	}
}
