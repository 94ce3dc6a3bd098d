/*
 * A cannon that steps through a list of fire intervals. Update counts down unpaused, non-cinematic
 * time. Each time the countdown passes zero, it adds the current interval's cooldown and advances
 * the index with wraparound. If its group has activated it, it also restarts the facing-specific
 * fire animation. FireProjectile spawns a pooled cannonball at the spawn point with the current
 * interval's speed and the cannon's floor.
 */
using UnityEngine;
using System.Collections.Generic;


public class Cannon : InGameObject {
	
	[Header("Cannon")]
	public InputManager.DireccionesPad facing;
	public Projectile projectile;
	public List<CannonFireInterval> fireIntervals;
	public float delayToFire = 0f;
	/// <summary>
	/// One step of the fire pattern: its cooldown is added to the countdown when the step is used,
	/// and its speed applies to shots fired while it is current.
	/// </summary>
	[System.Serializable]
	public class CannonFireInterval {
		public CannonFireInterval(float projectileSpeed, float cooldownForNextFire) {
			this.projectileSpeed = projectileSpeed;
			this.cooldownForNextFire = cooldownForNextFire;
		}
		public float projectileSpeed = 6f;
		[Tooltip("Time before shooting another cannon again")] public float cooldownForNextFire = 1.2f;
	}

	int _currentInterval = 0;
	bool _isActive = false;

	GameObject _spawnPoint;
	float _timeToNextFire;
	Animator _animator;

	public ParticleSystem _explosionFX;

	private void Start() {
		Transform spawnPoint = transform.Find("Pivote/SpawnPoint");
		_spawnPoint = spawnPoint ? spawnPoint.gameObject : null;
		_animator = GetComponent<Animator>();
		if (!_spawnPoint) {
			Debug.Log("There is no GameObject called Pivote/SpawnPoint in the cannon");
		}
		if (facing == InputManager.DireccionesPad.REPOSO) {
			Debug.Log("Cannon " + gameObject.name + " does not have an assigned facing");
		}
		if (!projectile) {
			Debug.Log("There is not a projectile assigned");
		}

		//forcefully change animations to set them in the right starting frame
		_animator.Play("CannonFire" + facing, -1, 0);
		// delayToFire delays only the first expiry; later ones follow the interval cooldowns.
		_timeToNextFire = delayToFire;
	}


	private void Update() {
		if (LevelManager.Instance.playerState == LevelManager.PlayerState.PAUSE) return;
		if (LevelManager.Instance.playerState == LevelManager.PlayerState.CINEMATIC) return;

		_timeToNextFire -= Time.deltaTime;
		if (_timeToNextFire < 0) {
			// Adding rather than resetting keeps the overshoot, so frame length causes no drift.
			// Example: a countdown of -0.05 with cooldown 1.2 becomes 1.15.
			_timeToNextFire = _timeToNextFire + fireIntervals[_currentInterval].cooldownForNextFire;
			_currentInterval++;
			if (_currentInterval >= fireIntervals.Count) {
				_currentInterval = 0;
			}
			// The countdown runs even while inactive, so activation keeps the existing rhythm. The
			// index has already moved on when the animation starts.
			if (_isActive) _animator.Play("CannonFire" + facing, -1, 0);
		}
	}

	public void FireProjectile() {
		if (!projectile) {
			Debug.Log("There is not a projectile assigned");
			return;
		}
		if (fireIntervals.Count == 0) {
			Debug.Log("There is must be at least 1 fire interval");
			return;
		}
		if (!LevelManager.Instance.gameStarted) {
			return; // si el juego no ha comenzado todavía no se dispara
		}

		if (_explosionFX != null) _explosionFX.Play(true);

		GameObject newProjectile = ObjectPool.Pools["cannonballs"].GetGameObject(_spawnPoint.transform.position);
		newProjectile.GetComponent<Projectile>().Fire(facing, fireIntervals[_currentInterval].projectileSpeed, floor);
		MusicManager.PlayEffect("cannon fire");
	}

	public void activateCannon() {
		_isActive = true;
	}

	public void deactivateCannon() {
		_isActive = false;
	}
}
