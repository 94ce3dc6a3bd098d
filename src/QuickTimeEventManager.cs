/*
 * Opens and closes the quick time event screens. For the requested event it pauses the player,
 * activates that screen, hands it the completion callback and keeps the whole screen centred in
 * front of the main camera. deactivateQTE hides all three screens and returns the player to
 * ON_LAND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickTimeEventManager : MonoBehaviour {
	public enum QuickTimeEvents {
		None,
		Manivela,
		ThrowStones,
		Cannon
	}
	public delegate void ActionWhenCompletedDelegate();
	private static QuickTimeEventManager s_QTEManager = null;

	void Awake(){
		// The most recently awakened instance becomes the one Instance returns.
		s_QTEManager = this;
	}

	public static QuickTimeEventManager Instance { get { return s_QTEManager; } }

	public GameObject manivelaQTWGO, stonesQTWGO, cannonQTWGO;
	public MeshRenderer flechaJugador;

	Coroutine QTEScreenMoveCorutine;

	public void activateQTE (QuickTimeEvents quickTimeEvent, ActionWhenCompletedDelegate actionWhenCompleted, int[] obstacleHeightsForStoneQTE = null) {
		flechaJugador.enabled = false;
		// Puts the screen 5 units along world forward from the camera; the coroutine below keeps
		// tracking the camera's x and y.
		transform.position = Camera.main.transform.position + Vector3.forward * 5;

		// Stopping the previous centring coroutine keeps two of them from writing the position at
		// once.
		if (QTEScreenMoveCorutine != null) {
			StopCoroutine(QTEScreenMoveCorutine);
		}
		QTEScreenMoveCorutine = StartCoroutine(makeSureQTEScreenIsCenterInCamera());
		if (quickTimeEvent == QuickTimeEvents.Manivela) {
			LevelManager.Instance.playerState = LevelManager.PlayerState.PAUSE;
			manivelaQTWGO.SetActive(true);
			manivelaQTWGO.GetComponent<ManivelaEvent>().manivelaActionWhenCompleted = actionWhenCompleted;
		}else if (quickTimeEvent == QuickTimeEvents.ThrowStones) {
			LevelManager.Instance.playerState = LevelManager.PlayerState.PAUSE;
			stonesQTWGO.SetActive(true);
			stonesQTWGO.GetComponent<StoneQTEManager>().stonesActionWhenCompleted = actionWhenCompleted;
			// ThrowStones needs an array of at least three obstacle heights; the first three are
			// passed in order.
			stonesQTWGO.GetComponent<StoneQTEManager>().setHeight(obstacleHeightsForStoneQTE[0], obstacleHeightsForStoneQTE[1], obstacleHeightsForStoneQTE[2]);
			// The stones event starts 0.2 seconds after activation rather than at once.
			StartCoroutine(waitBeforeStartingThrowStone());
		}else if (quickTimeEvent == QuickTimeEvents.Cannon) {
			LevelManager.Instance.playerState = LevelManager.PlayerState.PAUSE;
			cannonQTWGO.SetActive(true);
			cannonQTWGO.GetComponent<CannonEvent>().cannonActionWhenCompleted = actionWhenCompleted;
		}else {
			Debug.Log("No se ha detectado gameobejct para el QTE " + quickTimeEvent);
		}
	}

	IEnumerator makeSureQTEScreenIsCenterInCamera() {
		Transform mainCameraTransform = Camera.main.transform;
		Vector3 newScreenPos = mainCameraTransform.position + Vector3.forward * 5;
		float timePositioningCamera = 1;
		// Follows the camera for one second of frame time, keeping the z taken at the start.
		while(timePositioningCamera > 0) {
			newScreenPos.x = mainCameraTransform.position.x;
			newScreenPos.y = mainCameraTransform.position.y;
			transform.position = newScreenPos;
			
			timePositioningCamera -= Time.deltaTime;
			yield return null;
		}
	}
	
	public void deactivateQTE () {
		flechaJugador.enabled = true;
		manivelaQTWGO.SetActive(false);
		stonesQTWGO.SetActive(false);
		cannonQTWGO.SetActive(false);
		LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
	}

	IEnumerator waitBeforeStartingThrowStone () {
		yield return new WaitForSeconds(0.2f);
		stonesQTWGO.GetComponent<StoneQTEManager>().startQTE();
	}
}
