/*
 * In Awake, stops emission on all particle systems on this object and below, then one frame later
 * re-enables it and restarts each system with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	ParticleSystem[] systems;
	void Awake () {
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem system in systems){
			system.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame(){
		yield return null;
		foreach(ParticleSystem system in systems){
			system.enableEmission = true;
			system.Play(true);
		}
	}
}
