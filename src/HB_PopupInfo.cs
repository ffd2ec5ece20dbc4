/*
 * Per-popup target counts that HB_Laser and HB_Vacumm compare with their hit counts.
 */
using UnityEngine;

public class HB_PopupInfo : MonoBehaviour {

	public int sucker_coll;
	public int laser_coll;
	public int dropper_coll;
	void Start () {
	
	}
}
