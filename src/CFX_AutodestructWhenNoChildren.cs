using UnityEngine;

// 仅在CFX DEMO中使用/不用于生产
// Use only in CFX DEMO / Not for production
public class CFX_AutodestructWhenNoChildren:MonoBehaviour {
    void Update() {
        // Checked every frame, so an object with no children is destroyed on its first Update.
        if(transform.childCount==0) {
            GameObject.Destroy(gameObject);
        }
    }
}
