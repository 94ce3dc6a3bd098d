/*
 * A fixed bomb emitter. After startDelay seconds of unpaused time, it takes a bomb from the pool
 * at its own position every bombDropFrecuency seconds and arms it with bombExplodeDelay.
 */
using UnityEngine;


public class BombardmentPoint : InGameObject {

	[Header("BombardmentPoint")]
	public float bombDropFrecuency = 3f;
	public float bombExplodeDelay = 2f;
	public GameObject dangerZonePrefab;

	float dropTimer;
	PlayerMovement playerMovScript;
	public float startDelay;

	private void Update() {
		if (LevelManager.Instance.playerState == LevelManager.PlayerState.PAUSE) return;

		if (startDelay <= 0) {
			// dropTimer starts at 0, so the first bomb drops on the frame the start delay runs
			// out.
			if (dropTimer <= 0) {
				dropTimer = bombDropFrecuency;
				GameObject bomb = ObjectPool.Pools["bombardmentDanger"].GetGameObject(gameObject.transform.position);
				BombardmentDangerZone bombScript = bomb.GetComponent<BombardmentDangerZone>();
				bombScript.startTimerToExplode(bombExplodeDelay);
			}
			dropTimer-=Time.deltaTime;
		} else {
			startDelay-=Time.deltaTime;
		}

		
	}
}
