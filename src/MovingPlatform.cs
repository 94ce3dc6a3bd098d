/*
 * A platform that patrols a closed loop of points, starting on the first. Update moves it toward
 * the current target at movingSpeed unless it is paused, in a cinematic or inactive. On arrival it
 * snaps to the target, advances the index with wraparound and waits waitTime. Each step it passes
 * its movement delta to the player, and enter and exit add it to or remove it from the player's
 * platform list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MovingPlatform : InGameObject {

	[Header("Moving platform")]
	public float movingSpeed = 1f;
	public float waitTime = 1f;
	public List<Vector2> positionToGo = new List<Vector2>();
	public Tile pivote;

	/// <summary>
	/// Index of the current target; it starts at 1 because Start places the platform on point 0 and
	/// targets point 1.
	/// </summary>
	int _currentIndex = 1;

	private Vector2 _targetEndPatrol;
	private Vector2 _nextPosition = Vector2.zero;
	public bool patrolActive = true;
	public float waitMoveFirstTime = 0.5f;
	/// <summary>
	/// currentWaitTime starts at 0, so the first move has no wait; waitMoveFirstTime applies only
	/// when patrolActive starts false and the player enters.
	/// </summary>
	private float currentWaitTime;

	private LevelManager levelManagerRef;

	private void Start() {
		pivote.floor = floor;
		if (positionToGo.Count >= 2) {
			transform.position = positionToGo[0];
			_targetEndPatrol = positionToGo[1];
		} else {
			Debug.Log("La plataforma movible " + gameObject.name + " tiene que tener al menos 1 destino (el primero es su posición actual) ");
		}
	}

	private void Update() {
		if (levelManagerRef == null) {
			levelManagerRef = LevelManager.Instance;
		}
		// As in Start, a patrol needs at least two points.
		if (patrolActive && positionToGo.Count >= 2 && levelManagerRef.playerState != LevelManager.PlayerState.PAUSE && levelManagerRef.playerState != LevelManager.PlayerState.CINEMATIC) {
			currentWaitTime -= Time.deltaTime;
			if (currentWaitTime <= 0f) {
				_nextPosition = Vector3.MoveTowards(transform.position, _targetEndPatrol, movingSpeed * Time.deltaTime);

				// If we arrive
				if (Vector3.Distance(_nextPosition, _targetEndPatrol) <= 0.02f) {
					_nextPosition = _targetEndPatrol;
					_currentIndex++;
					if (_currentIndex == positionToGo.Count) _currentIndex = 0;
					_targetEndPatrol = positionToGo[_currentIndex];
					currentWaitTime = waitTime;
				}
				// The delta is taken from the old position before the move, so it equals this
				// frame's displacement.
				PlayerMovement.Instance.setMovingPlatformDir((Vector3)_nextPosition - transform.position, this);
				this.transform.position = _nextPosition;
			}
		}
	}

	public void AddNewPositionToGo(Vector3 pos) {
		positionToGo.Add(pos);
	}

	private IEnumerator waitForToMoveFirstTime() {
		yield return new WaitForSeconds(waitMoveFirstTime);
		patrolActive = true;
	}

	public override void OnPlayerEnter() {
		base.OnPlayerEnter();
		if (!patrolActive) {
			StartCoroutine(waitForToMoveFirstTime());
		}
		PlayerMovement.Instance.addMovingPlatform(this);
	}

	public override void OnPlayerExit() {
		base.OnPlayerExit();
		PlayerMovement.Instance.removeMovingPlatform(this);
	}

	/// <summary>
	/// Draws the loop in the editor, green from point 0 and blue for the rest, with the last line
	/// closing back to point 0.
	/// </summary>
	private void OnDrawGizmosSelected() {
		if (positionToGo.Count >= 2) {
			for (int i = 0;i<positionToGo.Count;i++) {
				int nextIndex;
				if (i == 0) {
					Gizmos.color = Color.green;
				} else {
					Gizmos.color = Color.blue;
				}

				nextIndex = i + 1;
				if (nextIndex == positionToGo.Count) nextIndex = 0;
				Gizmos.DrawLine(positionToGo[i],positionToGo[nextIndex]);
			}
		}
	}
}
