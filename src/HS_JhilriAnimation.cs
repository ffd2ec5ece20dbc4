/*
 * Handles the click that completes a step after the tray tool has snapped into a zone. JhilriClick
 * reads the name of the zone the tool is parented to, moves the tool and the matching organ
 * object, records that side as done and starts JhilriBack on HS_Jhilri. When both sides of a step
 * are recorded, the matching Check method opens the next zone pair, advances HS_Jhilri.turn and
 * triggers the next stage. The stages run in order: jhilri removal, lung removal, lungs back,
 * jhilri back.
 */
using UnityEngine;

public class HS_JhilriAnimation : MonoBehaviour {

	public GameObject tray_jhilri;
	public GameObject jhilri_left;
	public GameObject jhilri_right;
	public GameObject lung_left;
	public GameObject lung_right;
	public GameObject jhilri_coll;
	public GameObject lung_coll;
	public GameObject lungback_coll;
	public GameObject jhilriback_coll;

	/// <summary>
	/// Per-side completion flags. They are only ever set to true, so a step finishes once both its
	/// left and right flags are set, in either order.
	/// </summary>
	bool lung_r;
	bool lung_l;
	bool jhilri_r;
	bool jhilri_l;

	bool lungback_r;
	bool lungback_l;
	bool jhilriback_r;
	bool jhilriback_l;

	GameObject parent;
	private HS_Jhilri _jhilriScript;
	private HS_Handtray _tray;
	private HS_StrecherCollision _strecher;
	private HS_Tools _manager;
	private SoundController _sc;	
	
	/// <summary>
	/// Each reference is found once by type. If there are several HS_Jhilri objects,
	/// FindObjectOfType returns only one of them.
	/// </summary>
	void Start () {
		_jhilriScript = FindObjectOfType<HS_Jhilri>();
		_tray = FindObjectOfType<HS_Handtray>();
		_strecher = FindObjectOfType<HS_StrecherCollision>();
		_manager = FindObjectOfType<HS_Tools>();
		_sc = FindObjectOfType<SoundController>();
		print("SDJS"+_strecher.name);
	}
	public void JhilriClick(){
		if(gameObject.tag != "Untagged"){
		// The zone is known only through the tool's parent, which HS_Jhilri set on snap. While the
		// tool sits in its tray, the parent name matches no branch and the click does nothing.
		parent = tray_jhilri.transform.parent.gameObject;
		if(parent.name == "JhilriCollider_left"){
			print("Remove Left Jhilri");
			jhilri_l = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(-230f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(jhilri_left, iTween.Hash("position", new Vector3(-320f, 0f, 0f), "time", 0.5f,"islocal",true));
			// Restores a usable tag before the completion check, so the check's "Untagged" wins
			// whenever this click finishes the pair.
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckRemoveJhilri();
			_manager.PlayFinishParticles(jhilri_coll,new Vector3(-90f,0f,-10f));
			_sc.PlayJhilriSound();

		}
		if(parent.name == "JhilriCollider_right"){
			print("Remove Right Jhilri");
			jhilri_r = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(230f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(jhilri_right, iTween.Hash("position", new Vector3(320f, 0f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckRemoveJhilri();
			_manager.PlayFinishParticles(jhilri_coll,new Vector3(180f,0f,-10f));
			_sc.PlayJhilriSound();

		}
		if(parent.name == "LungCollider_right"){
			print("Remove Right Lung");
			lung_r = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(167f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(lung_right, iTween.Hash("position", new Vector3(300f, 50f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckRemoveLungs();
			_manager.PlayFinishParticles(jhilri_coll,new Vector3(180f,0f,-10f));
			_sc.PlayJhilriSound();

		}
		if(parent.name == "LungCollider_left"){
			print("Remove Left Lung");
			lung_l = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(-167f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(lung_left, iTween.Hash("position", new Vector3(-300f, 50f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckRemoveLungs();
			_manager.PlayFinishParticles(jhilri_coll,new Vector3(-100f,0f,-10f));
			_sc.PlayJhilriSound();

		}
		if(parent.name == "LungBack_left"){
			print("Bring Left Lung");
			lungback_l = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(210f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(lung_left, iTween.Hash("position", new Vector3(-180f, 50f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckLungsBack();
			_manager.PlayFinishParticles(lungback_coll,new Vector3(-65f,-30f,-10f));
			_sc.PlayJhilriSound();

		}
		if(parent.name == "LungBack_right"){
			print("Bring right Lung");
			lungback_r = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(-205f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(lung_right, iTween.Hash("position", new Vector3(180f, 50f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckLungsBack();
			_manager.PlayFinishParticles(lungback_coll,new Vector3(65f,-30f,-10f));
			_sc.PlayJhilriSound();
		}
		if(parent.name == "JhilriBack_left"){
			print("Bring Left Jhilri");
			jhilriback_l = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(278f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(jhilri_left, iTween.Hash("position", new Vector3(-120f, 50f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckJhilriBack();
			_manager.PlayFinishParticles(jhilriback_coll,new Vector3(-70f,0f,-10f));
			_sc.PlayJhilriSound();

		}
		if(parent.name == "JhilriBack_right"){
			print("Bring right Jhilri");
			jhilriback_r = true;
			iTween.MoveTo(tray_jhilri, iTween.Hash("position", new Vector3(-278f, 140f, 0f), "time", 0.5f,"islocal",true));
			iTween.MoveTo(jhilri_right, iTween.Hash("position", new Vector3(120f, 50f, 0f), "time", 0.5f,"islocal",true));
			tray_jhilri.tag = "MoveToolTag";
			_jhilriScript.StartCoroutine("JhilriBack");
			CheckJhilriBack();
			_manager.PlayFinishParticles(jhilriback_coll,new Vector3(70f,0f,-10f));
			_sc.PlayJhilriSound();
		}
		}
	}
	/// <summary>
	/// Leaves the tool untagged so BeginDrag refuses it for now. Turn 1 makes the next drag show
	/// the lung hints.
	/// </summary>
	void CheckRemoveJhilri(){
		 if(jhilri_l && jhilri_r){
			lung_coll.SetActive(true);
			_manager.EnableTool(6);
			tray_jhilri.tag = "Untagged";
			_jhilriScript.turn = 1;

		}
	}
	void CheckRemoveLungs(){
		 if(lung_l && lung_r){
			print("Check Remove Lungs");
			lungback_coll.SetActive(true);
			// For CHAR_NO 1 or 2 a popup opens instead of enabling tool 7. The lung-return zones
			// and turn 2 are set either way.
			if(MyConstants.CHAR_NO != 1 && MyConstants.CHAR_NO != 2){
				_manager.EnableTool(7);
			} else{
				HS_PopupManager.instance.OpenPopup();
			}
			tray_jhilri.tag = "Untagged";
			_jhilriScript.turn = 2;
		}
	}
	void CheckLungsBack(){
		 if(lungback_l && lungback_r){
			print("Check Lungs Back");
			// Both lungs are back: the hand tray brings the skeleton, the jhilri-return zones
			// appear and turn becomes 3.
			_tray.BringTrayWithSkeleton();
			jhilriback_coll.SetActive(true);
			tray_jhilri.tag = "Untagged";
			_jhilriScript.turn = 3;
		
		}
	}
		/// <summary>
		/// The last stage leaves turn unchanged, starts CloseStrecher on the stretcher by name and
		/// leaves the tool untagged.
		/// </summary>
		void CheckJhilriBack(){
		 if(jhilriback_l && jhilriback_r){
			_strecher.StartCoroutine("CloseStrecher");	
			tray_jhilri.tag = "Untagged";
		}
	}
}
