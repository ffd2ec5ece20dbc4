/*
 * Runs the tool sequence: 1.5 s after start it slides the left and right tool panels in and
 * enables tool 0. Other scripts then call EnableTool with the next index (the needle asks for 6,
 * the tweezer for 4). Enabling tags the tool "Move" so its drag handlers accept input and brings
 * it to the front. After 0.5 s it attaches the highlight particle and starts a looping pulse. The
 * class also toggles hints, plays finish particles and starts the popup manager's CloseHeartAorta
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VALVE_Tools : MonoBehaviour {

	public GameObject[] tools;
	/// <summary>
	/// Last tool enabled. Enable reads it after its delay, so a second EnableTool call within 0.5 s
	/// makes both coroutines act on the newer tool.
	/// </summary>
	GameObject tool;
	public ParticleSystem FinishParticles,ToolEnableParticle;
	public GameObject[] hints;
	HS_PopupManager _popupManager;
	public GameObject leftTools,rightTools;

	// Use this for initialization
	void Start () {
		_popupManager = FindObjectOfType<HS_PopupManager>();

		Invoke("BringTools", 1.5f);



	}

	public void BringTools(){
		iTween.MoveTo(leftTools, iTween.Hash( 
	       "position", new Vector3(-500,leftTools.transform.localPosition.y,0), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

		iTween.MoveTo(rightTools, iTween.Hash( 
	       "position", new Vector3(500,rightTools.transform.localPosition.y,0), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

		EnableTool(0);
	}

	public void EnableTool(int tool_no){
		
		// Last sibling draws on top of the other UI elements under the same parent.
		tools[tool_no].transform.SetAsLastSibling();
		tool = tools[tool_no];
		
		tool.tag = "Move";

		StartCoroutine(Enable(tool_no));
		
	}

	IEnumerator Enable(int num){

		yield return new WaitForSeconds(0.5f);

		ToolEnableParticle.transform.parent = tool.transform;

		ToolEnableParticle.transform.localPosition = new Vector3(0, 0, -10);
					ToolEnableParticle.Play();

			Vector3 scale = tool.transform.localScale;
			 // Each axis grows by 0.1, for example from 1 to 1.1, and ping-pongs with no end.
			 iTween.ScaleTo(tool, 
				iTween.Hash( "scale", new Vector3(scale.x + 0.1f, scale.y + 0.1f, scale.z + 0.1f),
				 "time",0.15f, "islocal", true, "looptype", iTween.LoopType.pingPong));

			
		tool.transform.parent.SetAsLastSibling();
		// Vector4.one becomes opaque white, which clears any tint on the tool.
		tool.GetComponent<Image>().color = Vector4.one;
	}

	public void PlayFinishParticles(GameObject collider){


		// The particles are moved under the collider and centred on it before they play.
		FinishParticles.transform.parent = collider.transform;
		FinishParticles.transform.localPosition = Vector3.zero;
		FinishParticles.Play();

	}

	/// <summary>
	/// Scales up by 0.15 on x and y and by 0.2 on z over 0.15 s, then back to the saved scale.
	/// </summary>
	IEnumerator Pop(GameObject tool){
		Vector3 tool_scale = tool.transform.localScale;

		print("ToolScale" + tool_scale);

		iTween.ScaleTo(tool, iTween.Hash( 
		"scale", new Vector3(tool_scale.x + 0.15f, tool_scale.y + 0.15f, tool_scale.z + 0.2f), "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds(0.15f);
		iTween.ScaleTo(tool, iTween.Hash( 
		"scale", tool_scale,"time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));

	}


	public void ShowHint(int i){
		hints[i].SetActive(true);
	}

	public void DisbaleHint(int i){
		hints[i].SetActive(false);

	}

	public void ChangeScene () {

	_popupManager.StartCoroutine("CloseHeartAorta");
	
	}
}
