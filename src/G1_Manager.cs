/*
 * A scene singleton that drives the tool sequence. A tap opens or closes the tool box, and the
 * first opening unlocks a tool. Each tool's collision script calls EnableTool when its task is
 * done, which unlocks the next tool or, after the last, ends play and shows the completion popup.
 * The next scene is picked from MyConstants.CHAR_NO. instance is set in Awake, so other scripts
 * can reach it from their Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class G1_Manager : MonoBehaviour {

	private bool isToolBoxOpen;
	public Transform toolBox;
	public Animation toolAnim;
	/// <summary>
	/// Only the first opening schedules EnableTool; later openings just play the animation.
	/// </summary>
	private bool openForFirstTime;

	public int toolNo;
	public GameObject[] tools;
	public GameObject GameplayEndParticles;
	public static G1_Manager instance;

	/// <summary>
	/// canTap gates TapToolBox: a tap clears it, EnableToolBox sets it, and unlocking a tool clears
	/// it again.
	/// </summary>
	public bool canTap;
	// Use this for initialization
	void Start () {
		SoundController._SC.PlayMainMenuMusic ();
		EnableToolBox ();
	}

	void Awake(){
		instance = this;
	}
	public void TapToolBox(){
		if (canTap) {
			canTap = false;
			SoundController._SC.PlayToolBox ();
			// The two scale tweens make a bounce: up to 1.2 over 0.2 s, then to (1, 1.1, 1.1)
			// after a 0.2 s delay.
			iTween.ScaleTo (toolBox.gameObject, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

			iTween.ScaleTo (toolBox.gameObject, iTween.Hash ("scale", new Vector3 (1f, 1.1f, 1.1f), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear, "delay", 0.2f));

			if (!isToolBoxOpen) {
				toolAnim.Play ("openToolBox");
				isToolBoxOpen = true;

				if (!openForFirstTime) {
					openForFirstTime = true;
					Invoke ("EnableTool", 0.5f);
				}
			}else {
				toolAnim.Play ("closeToolBox");
				isToolBoxOpen = false;
			}

		}
	}

	public void EnableToolBox(){
		canTap = true;
	}

	public void EnableTool(){
		// toolNo is the last unlocked index; it is pre-incremented, so the first call unlocks
		// tools[toolNo + 1]. finished is the tool this call follows, the last one included.
		int finished = toolNo;
		// Example with three tools and toolNo at 0: the first call unlocks tools[1], the second
		// unlocks tools[2], and the third finds toolNo equal to 2 and schedules GameplayEnd after
		// 1 s.
		if (toolNo != tools.Length-1) {
			toolNo++;
			tools [toolNo].tag = "MoveTool";

			// Vector4.one converts to opaque white, which removes any tint on the locked tool.
			tools [toolNo].GetComponent<Image> ().color = Vector4.one;


			// The pingPong loop keeps pulsing the unlocked tool until MoveTool.BeingDrag destroys
			// its iTween component.
			iTween.ScaleTo(tools[toolNo],iTween.Hash("scale",new Vector3(1.1f,1.1f,1.1f),"time",0.15f,"islocal",true,"looptype",iTween.LoopType.pingPong));

			tools [toolNo].transform.parent.GetChild(0).GetComponent<Tool_HintText> ().Invoke ("ShowText", 0.5f);
			// The bar is sized to this tool's totalCollisions, so each FillBar step adds an equal
			// share.
			ToolBar.instance.StartBar (tools [toolNo].GetComponent<MoveTool> ().totalCollisions);
				
			canTap = false;
		} else {
			Invoke ("GameplayEnd",1f);
		}

		// Every call after the first marks the finished tool done: bar reset, star shown, XP
		// gained.
		if (toolNo != 0) {
			ToolBar.instance.Invoke ("ResetBar", 0.8f);
			iTween.ScaleTo (tools [finished].transform.parent.FindChild ("star").gameObject, iTween.Hash ("scale",new Vector3(1f,1f,1f),"time",.5f,"islocal",true,"easetype",iTween.EaseType.easeOutBack,"delay",1));
			XP.instance.IncreaseXP ();
		}
	}

	public void GameplayEnd(){
		Debug.Log ("Gameplay End");
		TopBar.instance.runTimer = false;
		toolAnim.Play ("closeToolBox");
		SoundController._SC.PlayGoodJobSound ();
		GameplayEndParticles.SetActive (true);

		// A CHAR_NO of 1, 2 or 3 picks the next scene; any other value leaves sceneChange
		// unchanged.
		if (MyConstants.CHAR_NO == 1) {
			Superhero_Popup.instance.sceneChange = "HeartSurgery_Spider";
		}

		if (MyConstants.CHAR_NO == 2) {
			Superhero_Popup.instance.sceneChange = "HeartSurgery_Bat";
		}

		if (MyConstants.CHAR_NO == 3) {
			Superhero_Popup.instance.sceneChange = "HeartSurgery_Super";
		}

		Superhero_Popup.instance.ShowPopup ("WELL DONE!\n\nMisson - Part 1 - Completed");
	}

	public void Back(){
		Exit.stopAtLoading = true;
		SceneManager.LoadScene ("SelectionScreen");
	}
}
