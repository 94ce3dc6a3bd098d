/*
 * A pooled cannonball. Fire sets its direction from the pad direction and takes the cannon's
 * floor, refreshing sorting and shadow for it. It then starts Fly, which moves the ball each
 * unpaused, non-cinematic frame until it has flown timeToDestroy seconds. Fly then removes the
 * ball from the player's entered list and deactivates it. Touching the player plays pain and deals
 * damage.
 */
using UnityEngine;
using System.Collections;

public class Projectile : InGameObject {

	public enum ProjectileType { CANNON_BALL }

	[Header("Projectile")]
	public float timeToDestroy = 4f;
	public int damage = 1;
	public ProjectileType projectileType;

	private Vector3 _newPos;
	private bool _moving;
	private float _speed;
	private Vector3 _directionVector = Vector3.zero;


	public override void OnPlayerEnter() {
		base.OnPlayerEnter();
		MusicManager.PlayEffect("pain");
		PlayerMovement.Instance.GetComponent<PlayerCombat>().PlayerTakesDamage(damage, false);
	}

	private IEnumerator Fly() {
		float timeFlying = 0f;

		gameObject.SetActive(true);

		do {
			yield return null;

			// timeFlying grows only on moving frames, so pauses and cinematics extend the
			// lifetime.
			if (_moving && LevelManager.Instance.playerState != LevelManager.PlayerState.PAUSE && LevelManager.Instance.playerState != LevelManager.PlayerState.CINEMATIC) {
				// _newPos.z is never assigned, so the ball's z becomes 0.
				_newPos.x = transform.position.x + _directionVector.x * _speed * Time.deltaTime;
				_newPos.y = transform.position.y + _directionVector.y * _speed * Time.deltaTime;
				transform.position = _newPos;

				timeFlying += Time.deltaTime;
			}
		} while (timeFlying < timeToDestroy);

		// common workarounds to do GameObject.Destroy(gameObject)
		if (PlayerMovement.Instance.ObjectsEntered.Contains(this)) {
			PlayerMovement.Instance.ObjectsEntered.Remove(this);
		}
		gameObject.SetActive(false);
	}

	public void Fire(InputManager.DireccionesPad direction, float speed, int cannonFloor) {
		_directionVector = PlayerMovement.Instance.GetPhysicalDirection((int)direction);
		// floor is set before both refresh calls, so sorting and shadow use the cannon's floor.
		floor = cannonFloor;
		gameObject.GetComponent<ObjectSorting>().RefreshFloorInfo();
		gameObject.GetComponentInChildren<ObjectShadow>().RefreshFloorInfo();
		_speed = speed;
		_moving = true;
		StartCoroutine(Fly());
	}
}
