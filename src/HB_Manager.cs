/*
 * Brings tools out one after another. tool_no indexes tools and advances only in Enable, which
 * EnableTool schedules 0.5 s after tagging the tool's first child as draggable. The next
 * EnableTool call therefore takes the following tool. ToolBack moves a finished tool to local x
 * 600 after 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class HB_Manager : MonoBehaviour {

	public int tool_no;
	public GameObject[] tools;
	public 	ParticleSystem FinishParticles, ToolEnableParticle;

	SoundController _sc;

	public GameObject well_done;
	GameObject tool;
	// Use this for initialization
	void Start () {
		_sc = FindObjectOfType<SoundController>();
	}


	public void EnableTool ()
	{
		// As last sibling, this tool's tray draws over the other siblings.
		tools [tool_no].transform.SetAsLastSibling ();
		tool = tools [tool_no].transform.GetChild (0).gameObject;
		tool.tag = "MoveToolTag";
		Invoke ("Enable", 0.5f);
	}

	void Enable ()
	{
		
		iTween.MoveTo (tool, iTween.Hash ("position", Vector3.zero, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

		// The one enable particle is moved onto each new tool at local z -10.
		ToolEnableParticle.transform.parent = tool.transform;
		ToolEnableParticle.transform.localPosition = new Vector3 (0, 0, -10);
		ToolEnableParticle.Play ();
		_sc.PlayToolBeginSound ();
		tool.GetComponent<TweenScale> ().enabled = true;
		// Vector4.one converts to opaque white, clearing any tint.
		tool.GetComponent<Image> ().color = Vector4.one;
		tool_no++;
	}

	public void ToolBack (GameObject curr_tool)
	{
		iTween.MoveTo (curr_tool, iTween.Hash ("position", new Vector3 (600, 0, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack, "delay", 0.3f));
	}


}
