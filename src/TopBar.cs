/*
 * Counts down once a second from totalTime and shrinks timeBar to match. At zero it shows the
 * out-of-time popup and cancels its repeating invokes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour {
	public bool runTimer;
	public int totalTime, timer;

	float fillDecrease;
	public Image timeBar;

	public static TopBar instance;

	//-----------Defining a singleton---------------//
	void Awake ()
	{
		instance = this;
	}
	void Start () {
		StartTimer ();
	}

	public void StartTimer ()
	{
		runTimer = true;
		timer = totalTime;
		// Example: totalTime 60 takes 1/60 off fillAmount per tick, emptying the bar in 60 ticks.
		fillDecrease = 1f / totalTime;
		InvokeRepeating ("RunTimer", .1f, 1);
	}
	
	public void RunTimer () 
	{
		if (runTimer == true) {
			if (timer > 0) {
				timer -= 1;
				timeBar.fillAmount -= fillDecrease;
			} else {
				Superhero_Popup.instance.sceneChange = "SelectionScreen";
				Superhero_Popup.instance.ShowPopup ("OUT OF TIME!\n\nTry Again");
				runTimer = false;
				CancelInvoke ();
			}
		}
	}
}
