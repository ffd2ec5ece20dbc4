/*
 * Runs a draggable pipe that follows the pointer while unlocked, returns to stationartyPos on
 * release, and locks onto an object tagged _HeartWall on contact. After locking it pops in scale
 * and, 0.5 seconds later, sends NextPipe to nextTool so the next piece becomes draggable. Once the
 * manager's isGameplayDone is set, a press instead lifts the pipe away and reports one removal to
 * GamePlayEnd.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HER_WallPipe : MonoBehaviour {
	private SoundController _soundController;
	private Image imgOfThis;
	public GameObject stationaryParent;
	public bool canMove;
	/// <summary>
	/// Local position the pipe returns to when released before it reaches the wall.
	/// </summary>
	public Vector3 stationartyPos;
	
	private BoxCollider2D _boxCollider2D;
	public GameObject hintParent;

	public TweenPosition _tweenPos;
	private TweenScale _tweenScale;
	public GameObject nextTool;
	/// <summary>
	/// Set on pointer down so ObjectDrag moves only a pipe that was pressed while unlocked.
	/// </summary>
	private bool isBegin;
	public GameObject finishParticle;
	public HER_SubManager _manager;
	/// <summary>
	/// Ensures each pipe reports to GamePlayEnd at most once.
	/// </summary>
	private bool isDone;
	public GameObject hintForRemovePipe;
	
	private void Start () {
		_soundController = FindObjectOfType<SoundController>();
		_boxCollider2D = GetComponent<BoxCollider2D>();
		imgOfThis = GetComponent<Image>();
		_tweenScale = GetComponent<TweenScale>();
	}

	/// <summary>
	/// Reached by SendMessage from the previous tool's MoveBackE, and unlocks this pipe.
	/// </summary>
	void NextPipe(){
		_tweenScale.enabled = true;
		_tweenPos.enabled = true;
		canMove = true;
	}

	private void Update () {
	}

	public void ObjectPointerDown(){
		if(canMove){
			isBegin = true;
			_tweenScale.enabled = false;
			hintParent.SetActive(true);
			iTween.ScaleTo(this.gameObject, iTween.Hash ("scale", new Vector3(1, 1, 1), "time", 0.3f, "islocal", true,"easetype",iTween.EaseType.linear));
		}
		// This check does not depend on canMove, so a pipe already fixed to the wall can still be
		// pulled off.
		if(_manager.isGameplayDone && !isDone){
			hintForRemovePipe.SetActive(false);
			isDone = true;
			// Flies up to local y 1400 and keeps its x.
			iTween.MoveTo(gameObject, iTween.Hash ("position", new Vector3(transform.localPosition.x, 1400, 0), "time", 0.7f, "islocal", true,"easetype",iTween.EaseType.linear));
			_manager.GamePlayEnd();
		}
	}

	public void ObjectPointerUp(){
		if(canMove){
			hintParent.SetActive(false);
			iTween.ScaleTo(this.gameObject, iTween.Hash ("scale", new Vector3(1, 1, 1), "time", 0.3f, "islocal", true,"easetype",iTween.EaseType.linear));
			_tweenScale.enabled = true;
			iTween.MoveTo(gameObject, iTween.Hash ("position", stationartyPos, "time", 0.3f, "islocal", true,"easetype",iTween.EaseType.linear));
		}
	}

	public void ObjectBeginDrag(){
		if(canMove){
		}
	}

	public void ObjectDrag(){
		if(canMove && isBegin){
			// Places the pipe at the pointer, projected 10 units in front of the main camera.
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
		}
	}

	public void ObjectEndDrag(){
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "_HeartWall"){
			// Turning the particle off and then on makes it play again even if it is already
			// active.
			finishParticle.SetActive(false);
			finishParticle.SetActive(true);
			canMove = false;
			other.SendMessage("DisableHint");
			// With the wall's collider off, no second pipe can lock onto the same wall.
			other.GetComponent<BoxCollider2D>().enabled = false;
			// Parents the pipe to the wall and snaps it to the local offset (-17, 100, 0).
			transform.parent = other.transform;
			transform.localPosition = new Vector3(-17,100,0);
			hintParent.SetActive(false);
			_boxCollider2D.enabled = false;
			StartCoroutine(PopE());
			SoundController._SC.PlayCollisionSound();
		}
	}

	IEnumerator PopE(){
		// Scales to 1.2 and back to 1, 0.15 s each, with a 0.13 s wait between the two steps.
		iTween.ScaleTo(this.gameObject, iTween.Hash ("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true,"easetype",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.13f);
		iTween.ScaleTo(this.gameObject, iTween.Hash ("scale", new Vector3(1, 1, 1), "time", 0.15f, "islocal", true,"easetype",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.13f);
		MoveBack();
	}

	public void MoveBack(){
		StartCoroutine(MoveBackE());
	}

	IEnumerator MoveBackE(){
		// nextTool needs a NextPipe receiver for this message.
		yield return new WaitForSeconds(0.5f);
		nextTool.SendMessage("NextPipe");
	}
}
