/*
 * Orbits the object around rotationCenter about world up at speed degrees per second; the static
 * flag pauses every instance.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera:MonoBehaviour {
    public Transform rotationCenter;
    public static bool rotating=true;
    public float speed=30;

    void Update() {
        if(rotating) {
            transform.RotateAround(rotationCenter.position, Vector3.up, speed*Time.deltaTime);
        }
    }
}
