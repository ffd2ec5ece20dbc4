/*
 * Lets a tool follow the pointer while it is dragged and tweens it back to returnPosition on
 * release, unless its tag is "Untagged". BeginDrag and ChangeImages do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class VALVE_TouchTools1 : MonoBehaviour {

	public GameObject GameManager;

	public Vector3 returnPosition;

	Image trayImage;
	Image movingImage;

	// Use this for initialization
	void Start () {

		trayImage = gameObject.GetComponent<Image>();
		movingImage = trayImage;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BeginDrag(){
	
	}

	public void Drag () {

		 if(gameObject.tag != "Untagged"){
			print("Drag");
			// The z of 10 sets how far in front of the camera the screen point is placed.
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

	}
}
