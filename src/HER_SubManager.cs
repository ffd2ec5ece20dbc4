/*
 * Runs a fixed chain of surgery steps in which each public step method unlocks the next tool by
 * enabling its TweenScale and setting its canMove flag, while endless coroutines animate the
 * machines. Start begins the pipe machine, and NextPipe, FatRemoved, InjectionDone and
 * GelDirtRemoved unlock the laser, injection, gel tube and spray in turn. SprayDirtRemoved moves
 * the left tools aside and shows the shock panel. The second ElectricShockDone call plays the
 * shock, starts the heartbeat and opens pipe removal, and GamePlayEnd closes the popup once enough
 * pipes are out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HER_SubManager : MonoBehaviour {
	/// <summary>
	/// Set in RemovedPipe; HER_WallPipe reads it so that a press pulls a pipe off instead of
	/// starting a drag.
	/// </summary>
	public bool isGameplayDone;

	public Image imgOfPipeMachine;
	public Sprite spritePipeMachine1,spritePipeMachine2;
	public GameObject pipe1;
	public Image imgOfWeightMachine;
	public Sprite spriteWeightMachine1,spriteWeightMachine2;
	public Image imgHeart;
	public Sprite[] hearts;
	public GameObject laserTool;
	public GameObject injectionTool,gelTubeTool,sprayTool;
	public GameObject electricShock;
	public Image imgOfElectricShock;
	public Sprite[] shockSprites;
	public GameObject[] electricTool;

	public GameObject pipeRemoveHintParent;
	private HS_PopupManager _popupManager;
	public GameObject leftTools;

	/// <summary>
	/// Counts ElectricShockDone calls, since the shock needs at least two.
	/// </summary>
	private int electricShockCount;
	private int pipeRemoveCount;

	/// <summary>
	/// Frame time for the heart and shock loops: one four-frame cycle lasts 4 × 0.2 = 0.8 seconds.
	/// </summary>
	private float pumpDelay = 0.2f;
	
	private void Start () {
		StartCoroutine(PipeMachineE());

		_popupManager = FindObjectOfType<HS_PopupManager>();
	}

	private void Update () {

	}

	public void NextPipe(){
		Debug.Log("PipeDone");
		laserTool.GetComponent<TweenScale>().enabled = true;
		laserTool.GetComponent<HER_Laser>().canMove = true;
		StartCoroutine(WeightMachineE());
	}

	/// <summary>
	/// Waits 1.5 seconds, shows the first pipe, then swaps two sprites every 0.2 seconds with no
	/// exit.
	/// </summary>
	IEnumerator PipeMachineE(){
		yield return new WaitForSeconds(1.5f);
		pipe1.SetActive(true);
		while(true){
			imgOfPipeMachine.sprite = spritePipeMachine1;
			yield return new WaitForSeconds(0.2f);
			imgOfPipeMachine.sprite = spritePipeMachine2;
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator WeightMachineE(){
		imgOfWeightMachine.enabled = true;
		laserTool.SetActive(true);
		while(true){
			imgOfWeightMachine.sprite = spriteWeightMachine1;
			yield return new WaitForSeconds(0.2f);
			imgOfWeightMachine.sprite = spriteWeightMachine2;
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Plays frames 0, 1, 2, 1 so the heart swells and eases back, so hearts needs at least three
	/// sprites.
	/// </summary>
	IEnumerator HeartAnimE(){
		yield return new WaitForSeconds(0.1f);
		while(true){
			imgHeart.sprite = hearts[0];
			yield return new WaitForSeconds(pumpDelay);
			imgHeart.sprite = hearts[1];
			yield return new WaitForSeconds(pumpDelay);
			imgHeart.sprite = hearts[2];
			yield return new WaitForSeconds(pumpDelay);
			imgHeart.sprite = hearts[1];
			yield return new WaitForSeconds(pumpDelay);
		}

	}

	public void FatRemoved(){
		Debug.Log("FatRemovedManager");
		injectionTool.GetComponent<HER_InjectionToolDrag>().canMove = true;
		injectionTool.GetComponent<TweenScale>().enabled = true;
	}

	public void InjectionDone(){
		Debug.Log("InjectionDoneManager");
		gelTubeTool.GetComponent<TweenScale>().enabled = true;
		gelTubeTool.GetComponent<HER_GelTube>().canMove = true;
	}

	public void GelDirtRemoved(){
		Debug.Log("GelDirtRemovedManager");
		sprayTool.GetComponent<TweenScale>().enabled = true;
		sprayTool.GetComponent<HER_SprayTool>().canMove = true;
	}

	public void SprayDirtRemoved(){
		Debug.Log("SprayDirtRemovedManager");
		// Slides the tool column to local x -1000 over half a second.
		iTween.MoveTo(leftTools, iTween.Hash ("x", -1000, "time", 0.5f, "islocal", true,"easetype",iTween.EaseType.linear));
		electricShock.SetActive(true);
	}

	public void ElectricShockDone(){
		electricShockCount++;
		// The first call only counts, and the shock starts on each later call: count 1 does
		// nothing, count 2 starts ShockAnimE.
		if(electricShockCount > 1){
			Debug.Log("ElectricShockDone");
			StartCoroutine(ShockAnimE());
		}
	}

	IEnumerator ShockAnimE(){
		yield return new WaitForSeconds(0.1f);
		imgOfElectricShock.enabled = true;
		// Three cycles of four frames at pumpDelay take 3 × 4 × 0.2 = 2.4 seconds after the 0.1 s
		// wait.
		for(int i = 0 ; i < 3 ; i++){
			imgOfElectricShock.sprite = shockSprites[0];
			yield return new WaitForSeconds(pumpDelay);
			imgOfElectricShock.sprite = shockSprites[1];
			yield return new WaitForSeconds(pumpDelay);
			imgOfElectricShock.sprite = shockSprites[2];
			yield return new WaitForSeconds(pumpDelay);
			imgOfElectricShock.sprite = shockSprites[1];
			yield return new WaitForSeconds(pumpDelay);
		}
		imgOfElectricShock.enabled = false;
		StartCoroutine(HeartAnimE());
		// MoveBack is sent by name, so slots 0 and 1 must exist and have a receiver for it.
		electricTool[0].SendMessage("MoveBack");
		electricTool[1].SendMessage("MoveBack");
		yield return new WaitForSeconds(1);
		RemovedPipe();
	}

	void RemovedPipe(){
		iTween.MoveTo(electricShock, iTween.Hash ("position", new Vector3(0, -486, 0), "time", 0.5f, "islocal", true,"easetype",iTween.EaseType.linear));
		Debug.Log("now remove Pipe");
		isGameplayDone = true;
		pipeRemoveHintParent.SetActive(true);
	}

	public void GamePlayEnd(){
		pipeRemoveCount++;
		// Only the fourth and later calls act: counts 1 to 3 do nothing, and count 4 starts
		// CloseHeartRepair by name on the popup manager found in Start.
		if(pipeRemoveCount > 3){
			Debug.Log("GameplayEnd");
			_popupManager.StartCoroutine("CloseHeartRepair");
		}
	}
}
