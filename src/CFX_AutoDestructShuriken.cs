using UnityEngine;
using System.Collections;

// If white console with errors about "CFX_AutoDestructShuriken",
// place this script in a "_Scripts" or "Editor" folder.
// Or, disable "Keep Active" whenever compiling scripts.


// This object will be destroyed when none of its children are alive.
// Or just deactivated, if "OnlyDeactivate" is true.
[RequireComponent(typeof(ParticleSystem))]//指示脚本需要组件
public class CFX_AutoDestructShuriken:MonoBehaviour {
    public bool OnlyDeactivate;

    void OnEnable() {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive() {
        while(true) {
            // Polling every half second means removal can lag the last particle by up to 0.5 s.
            yield return new WaitForSeconds(0.5f);
            
            // The true argument also counts child particle systems as alive.
            if(!GetComponent<ParticleSystem>().IsAlive(true)) {
                if(OnlyDeactivate) {
                    gameObject.SetActive(false);
                } else {
                    GameObject.Destroy(gameObject);
                }
                // The loop ends after one removal; OnEnable starts a new check if the object is
                // activated again.
                break;
            }
        }
    }
}
