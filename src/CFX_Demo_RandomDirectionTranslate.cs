/*
 * Moves the object each frame along a random local direction that is fixed at start, optionally
 * adding gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate:MonoBehaviour {
    private Vector3 dir;
    public float speed=30;
    public Vector3 baseDir=Vector3.zero;
    public Vector3 axis=Vector3.forward;
    public bool gravity=false;

    void Start() {
        // Every part is positive before normalizing, and after Scale and adding baseDir the length
        // is not 1, so it scales speed.
        dir=new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f)).normalized;
        dir.Scale(axis);//允许两个向量中对应的两个数相乘得到的两个数组合成一个向量
        dir+=baseDir;
    }

    void Update() {
        transform.Translate(dir*speed*Time.deltaTime);

        if(gravity) {
            transform.Translate(Physics.gravity*Time.deltaTime);
        }
    }
}
