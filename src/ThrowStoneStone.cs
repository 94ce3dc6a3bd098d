/*
 * Turns the ends of the stone's fail and success animations into retry or completion calls.
 */
using UnityEngine;

public class ThrowStoneStone : MonoBehaviour {

	public ThrowStonesEvent throwStonesEventScript;

	public void throwFailAnimEnded(){
		throwStonesEventScript.retryQTE();
	}
	
	public void throwSuccesAnimEnded(){
		throwStonesEventScript.completedQTE();
	}
}
