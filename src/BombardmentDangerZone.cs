/*
 * A pooled bomb marker that counts down and then explodes. startTimerToExplode turns the
 * activation range on, rewinds the Idle animation and starts the explode coroutine. When the
 * countdown ends and IsActive is set, the bomb hides itself and damages the player on the boat.
 * Otherwise it plays ExplodeInWater. Update shows the bomb object only while the target sprite is
 * being rendered.
 */
using System.Collections;
using UnityEngine;

public class BombardmentDangerZone : InGameObject {
	[Header("BombardmentDangerZone")]
	public Animator _animator;
	public GameObject _activationRange;
	public GameObject bombGO;
	public SpriteRenderer dianaSpriteRenderer;

	float timeToExplode;

	public ParticleSystem fxExplosion;

	public void startTimerToExplode(float timeToExplode) {
		_activationRange.SetActive(true);
		_animator.Play("Idle", -1, 0);
		this.timeToExplode = timeToExplode;
		StartCoroutine(explode());
	}
	private void Update() {
		if (dianaSpriteRenderer.isVisible) {
			bombGO.SetActive(true);
		} else {
			bombGO.SetActive(false);
		}
	}
	/// <summary>
	/// yield return 0 waits one frame, and time is only subtracted outside PAUSE, so a 2-second
	/// delay lasts 2 seconds of unpaused play.
	/// </summary>
	IEnumerator explode() {
		while (timeToExplode > 0f) {
			if (LevelManager.Instance.playerState != LevelManager.PlayerState.PAUSE) {
				timeToExplode = timeToExplode - Time.deltaTime;
			}
			yield return 0;
		}
		// explode
		if (IsActive) {
			explodeAnimEnd();
			PlayerMovement.Instance.GetComponent<PlayerCombat>().PlayerTakesDamageOnBoat(1);
		} else {
			_animator.Play("ExplodeInWater",-1,0);
		}
	}

	public void explodeAnimStart() {
		fxExplosion.Play(true);
	}

	/// <summary>
	/// explode also calls this on a hit, so the boat's entered list drops this zone before the
	/// object is deactivated.
	/// </summary>
	public void explodeAnimEnd() {
		IsActive = false;
		_activationRange.SetActive(false);
		if (Boat.Instance != null && Boat.Instance.ObjectsEntered.Contains(this)) {
			Boat.Instance.ObjectsEntered.Remove(this);
		}
		gameObject.SetActive(false);
	}
}
