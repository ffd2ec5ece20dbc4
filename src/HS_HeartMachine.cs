/*
 * Runs the heart machine step. The machine slides in and feeds pipes one at a time for the player
 * to drag onto pipe colliders. The last connection starts a repeating heartbeat animation and
 * moves on through the tray or a popup. After ChangePipeTags, the same pipes become click targets
 * that PipeClick throws away one by one, counting in the shared HS_Pipes.pipe_no; after four, the
 * machine slides out. A pipe's tag sets its mode: "MoveToolTag" pipes can be dragged and
 * "ClickToolTag" pipes can be clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class HS_HeartMachine : MonoBehaviour {
	public Image 				machine_img;
	public TweenPosition 		tween;

	public GameObject[] 		pipes;
	string 						machine_loc;

	HS_Handtray 				_tray;
	HS_Tools 					_manager;

	public GameObject[] 		pipe_hints;
	public GameObject[] 		pipe_clikhints;
	HS_Pipes 					_pipe;

	SoundController 					_sc;
	// Use this for initialization
	void Start () {
		// Sprite path prefix under Resources; heartbeat appends the frame numbers 1 and 2.
		machine_loc = "Zoom_Gameplay_2/Moving Tools/pipe_machine/machine_";
		_tray = FindObjectOfType<HS_Handtray> ();
		_manager = FindObjectOfType<HS_Tools> ();
		_pipe = FindObjectOfType<HS_Pipes> ();
		_sc = FindObjectOfType<SoundController>();
	}

	public void BringPipe (int pipe_no)
	{
		pipes [pipe_no].GetComponent<Image> ().enabled = true;
		iTween.MoveTo (pipes [pipe_no], iTween.Hash ("position", new Vector3 (250, 0, 0), "time", 0.35f, "islocal", true));
		pipes [pipe_no].GetComponent<TweenScale> ().enabled = true;
	}

	public void PipeBeginDrag ()
	{
		for (int i = 0; i < 4; i++) {
			pipe_hints [i].SetActive (true);
		}
	}

	public void PipeDrag (GameObject pipe)
	{
		if (pipe.tag == "MoveToolTag") {
			pipe.GetComponent<TweenScale> ().enabled = false;
			pipe.transform.localScale = Vector3.one;
			pipe.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y,
				10));
		}
	}

	public void PipeClick (GameObject pipe)
	{
		if (pipe.tag == "ClickToolTag") {
			_pipe.pipe_no++;
			pipe.transform.parent = this.gameObject.transform;
			iTween.RotateTo (pipe, iTween.Hash ("Z", -300, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
			iTween.MoveTo (pipe, iTween.Hash ("position", new Vector3 (100, -800, 0), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
			pipe.transform.GetChild (0).gameObject.SetActive (false);
			int pipeNo = int.Parse (pipe.name);
			_sc.PlayCollisionSound ();
			// pipe_no is shared through HS_Pipes, so clicks on any of the four pipes add up; the
			// fourth click retracts the machine after 0.2 s.
			if (_pipe.pipe_no == 4) {
				StartCoroutine (MachineBack (0.2f));
				_manager.EnableTool (9);
			}
		}
	}

	IEnumerator BringMachine (float delay)
	{
		yield return new WaitForSeconds (delay); 
		tween.enabled = true;
		tween.PlayForward();
		yield return new WaitForSeconds (0.3f);
		BringPipe (0);
	}

	IEnumerator MachineBack (float delay)
	{
		yield return new WaitForSeconds (delay);
		tween.enabled = true;
		tween.PlayReverse ();
		_manager.EnableTool (9);
	}

	public void ChangePipeTags ()
	{
		for (int i = 0; i < 4; i++) {
			pipes [i].tag = "ClickToolTag";
			pipes [i].transform.GetChild (0).gameObject.SetActive (true);
		}
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.tag == "PippeColliderTag") {
			print ("Pipe Collision");
			gameObject.transform.parent = collider.transform;
			gameObject.tag = "Untagged";
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			collider.GetComponent<BoxCollider2D> ().enabled = false;
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-50, -167, 0), "time", 0.1f, "islocal", true));
			// The object's name must parse as an integer, or int.Parse throws. Any name other than
			// 4 brings in the pipe at that index, so a piece named "2" brings pipes[2]. Name 4
			// marks the last link and starts the finish.
			int pipeNo = int.Parse (gameObject.name);
			if (pipeNo != 4) {
				BringPipe (pipeNo);
			} else {
				// heartbeat_start fires every 0.5 s, and each heartbeat run lasts about 0.25 s
				// (five 0.05 s waits), so the beats do not overlap.
				InvokeRepeating ("heartbeat_start", 0.5f, 0.5f);
				_tray.ChangeHeart ();
				if (MyConstants.CHAR_NO != 3) {
					_tray.StartCoroutine ("BringTray", 0.2f);
				} else {
					HS_PopupManager.instance.OpenPopup ();
				}
				_manager.PlayFinishParticles (collider.transform.parent.gameObject, new Vector3 (0, -50, -10));
			}	
			collider.transform.GetChild (0).GetComponent<Image> ().enabled = false;

			_manager.StartCoroutine ("Pop", gameObject);

			_sc.PlayCollisionSound ();
		}
	}

	public void heartbeat_start ()
	{
		StartCoroutine ("heartbeat");
	}

	IEnumerator heartbeat ()
	{
		for (int i = 1; i < 3; i++) {
			machine_img.sprite = Resources.Load<Sprite> (machine_loc + i);
			machine_img.enabled = true;
			yield return new WaitForSeconds (0.05f);
		}
		yield return new WaitForSeconds (0.05f);
		for (int i = 2; i>0; i--) {
			machine_img.sprite = Resources.Load<Sprite> (machine_loc + i);
			machine_img.enabled = true;
			yield return new WaitForSeconds (0.05f);
		}
	}
}
