/*
 * Drops pooled bombs around the player and shows a HUD warning from player enter until exit. While
 * IsActive, every bombDropFrecuency seconds a bomb is aimed bombDropDistance ahead of the player's
 * facing. That happens only if the boat is moving and the point lies inside the activation range
 * box. Otherwise the bomb lands on the player's position.
 */
using UnityEngine;

public class BombardmentZone : InGameObject {
	[Header("BombardmentZone")]
	public float bombDropDistance = 15f;
	public float bombDropFrecuency = 3f;
	public float bombExplodeDelay = 2f;
	public GameObject dangerZonePrefab;
	public GameObject activationRangeGO;

	float dropTimer;
	PlayerMovement playerMovScript;
	BoxCollider2D activationRangeCollider;

	Vector3 targetPos;

	public override void OnPlayerEnter() {
		base.OnPlayerEnter();
		playerMovScript = PlayerMovement.Instance;
		HUDManager.Instance.activateBombardWarning();
	}

	public override void OnPlayerExit() {
		base.OnPlayerExit();
		HUDManager.Instance.deactivateBombardWarning();
	}

	private void Update() {
		if (LevelManager.Instance.playerState == LevelManager.PlayerState.PAUSE) return;
		// The collider is fetched on first use and cached for later frames.
		if (activationRangeCollider == null) {
			activationRangeCollider = activationRangeGO.GetComponent<BoxCollider2D>();
		}

		if (IsActive && dropTimer <= 0f) {
			dropTimer = bombDropFrecuency;

			Vector3 finalPosition;
			// si el barco está quieto la bombarda cae en el pj
			if (Boat.Instance.isBoatMoving()) {
				// Example: with bombDropDistance 15, the target lies 15 units along the player's
				// current facing direction from the player's position.
				targetPos = playerMovScript.transform.position + bombDropDistance * playerMovScript.GetPhysicalDirection(playerMovScript.GetNumberedDirection());
				if (pointInCollider(targetPos,activationRangeCollider)) {
					finalPosition = targetPos;
				} else {
					finalPosition = playerMovScript.transform.position;
				}
			} else {
				finalPosition = playerMovScript.transform.position;
			}
			GameObject bomb = ObjectPool.Pools["bombardmentDanger"].GetGameObject(finalPosition);
			BombardmentDangerZone bombScript = bomb.GetComponent<BombardmentDangerZone>();
			bombScript.startTimerToExplode(bombExplodeDelay);
		}
		// dropTimer keeps falling while inactive, so the first bomb after activation drops at
		// once.
		dropTimer-=Time.deltaTime;
	}

	/// <summary>
	/// Moves the point into the box's local space and subtracts the collider offset, then compares
	/// the result with half the size, ignoring z. Points exactly on an edge count as outside.
	/// Example: size 10x4 is inside only when |x| &lt; 5 and |y| &lt; 2.
	/// </summary>
	private bool pointInCollider(Vector3 point, BoxCollider2D box) {

		Vector3 currentCenter;
		currentCenter.x = box.offset.x;
		currentCenter.y = box.offset.y;
		currentCenter.z = 0;
		point = box.transform.InverseTransformPoint(point) - currentCenter;

		var halfX = box.size.x * 0.5f;
		var halfY = box.size.y * 0.5f;
		if (point.x < halfX && point.x > -halfX && point.y < halfY && point.y > -halfY) {
			return true;
		} else {
			return false;
		}

	}
}
