/*
 * Holds emission off for one frame on the object's own particle system and its active child
 * systems, then turns emission back on and restarts each with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix:MonoBehaviour {
    ParticleSystem[] systems;

    void OnEnable() {
        systems=GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ps in systems) {
            ps.enableEmission=false;
        }
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame() {
        yield return null;
        foreach(ParticleSystem ps in systems) {
            ps.enableEmission=true;
            ps.Play(true);
        }
    }
}
