/*
 * Draws the aiming guide for the stone throw: an arrow, a force percentage and a rotating arm
 * follow StoneQTEInput's limited throw speed. After a throw it records the stone's path and shows
 * that path only after a miss. Initialize resets the pose and starts the arrow loop, and the
 * OnThrow, OnHit and OnMiss events then move the guide between aiming and flying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneQTEGuide : MonoBehaviour {
	private Vector3 _minAngleVector = Vector3.right;
	private Vector3 _maxAngleVector = new Vector3(0.7071F, 0.7071F, 0F);
	private LineRenderer _lineRenderer;
	private StoneQTEInput _input;
	public Transform _armPivot;
	private Vector3 _throwSpeed;
	public Transform _stone;
	private List<Vector3> _trajectory = new List<Vector3>();
	private float _throwSpeedMagnitude;
	Vector3 _armPivotEuler;
	Vector3 _armPivotInitialEuler;
	//angle from aim spot
	float _armInitialAngle;
	float _armCurrentAngle;
	float _throwSpeedAngle;
	Vector3 _arrowHeadPosition;
	Vector3 _arrowHeadInitialPosition;
	bool _visible;
	public LineRenderer _lastTrajectoryLine;
	bool _thrown;
	Vector2 _textureOffset = Vector2.zero;

	public EasyFontTextMesh _textForcePercent;

	void Awake () {
		_lineRenderer = GetComponent<LineRenderer>();
		_input = FindObjectOfType<StoneQTEInput>();
		_arrowHeadInitialPosition = transform.position;
		// The arm's starting rotation is kept so Initialize can restore it and aiming angles are
		// added to it.
		_armPivotInitialEuler = _armPivot.eulerAngles;
		_armInitialAngle = _armPivotInitialEuler.z;
		_lineRenderer.enabled = false;
	}

	void OnEnable () {
		StoneQTEInput.OnThrow += OnThrow;
		StoneQTEProjectile.OnHit += OnHit;
		StoneQTEProjectile.OnMiss += OnMiss;
	}
	
	void OnDisable () {
		StoneQTEInput.OnThrow -= OnThrow;
		StoneQTEProjectile.OnHit -= OnHit;
		StoneQTEProjectile.OnMiss -= OnMiss;
	}

	void OnHit () {
		_thrown = false;
		_trajectory.Clear();
		_lastTrajectoryLine.positionCount = 0;
	}

	/// <summary>
	/// A miss leaves the sampled path on screen as the last trajectory, while a hit clears it.
	/// </summary>
	void OnMiss () {
		_thrown = false;
		_lastTrajectoryLine.positionCount = _trajectory.Count;
		_lastTrajectoryLine.SetPositions(_trajectory.ToArray());
	}

	public void Calibrate () {
		_arrowHeadInitialPosition = transform.position;
	}

	public void Initialize () {
		_armPivot.eulerAngles = _armPivotInitialEuler;
		_armPivotEuler = _armPivotInitialEuler;
		_armCurrentAngle = 0;
		transform.position = _arrowHeadInitialPosition;
		_arrowHeadPosition = _arrowHeadInitialPosition;
		_lineRenderer.SetPosition(0, _arrowHeadInitialPosition);
		_lineRenderer.SetPosition(1, _arrowHeadInitialPosition);
		_thrown = false;
		StartCoroutine(RefreshArrow());
	}

	IEnumerator CaptureTrajectory () {
		_trajectory.Clear();
		// Samples the stone every 0.1 seconds, starting 0.1 seconds after the throw, until a hit
		// or miss clears the flag.
		yield return new WaitForSeconds(0.1F);
		while (_thrown) {
			_trajectory.Add(_stone.position);
			yield return new WaitForSeconds(0.1F);
		}
	}

	IEnumerator RefreshArrow () {
		yield return null;
		while (!_thrown) {
			_throwSpeed = _input.LimitedThrowSpeed;
			_throwSpeedMagnitude = _throwSpeed.magnitude;
			_throwSpeedAngle = Mathf.Atan2(_throwSpeed.y, _throwSpeed.x) *Mathf.Rad2Deg;

			_visible = _throwSpeedMagnitude > 0.1F;
			_lineRenderer.enabled = _visible;

			// The arm turns at most 180 degrees per second toward the speed's direction, measured
			// from its starting angle.
			_armCurrentAngle = Mathf.MoveTowards(_armCurrentAngle, _throwSpeedAngle, 180F * Time.deltaTime);
			_armPivotEuler.z = _armInitialAngle + _armCurrentAngle;
			_armPivot.eulerAngles = _armPivotEuler;
			// Arrow length is five times the speed; the label rounds up, so a magnitude of 0.425
			// shows 43 %.
			_arrowHeadPosition = transform.position + _throwSpeed * 5F;
			_lineRenderer.SetPosition(0, transform.position);
			_lineRenderer.SetPosition(1, _arrowHeadPosition);
			_textForcePercent.Text = Mathf.CeilToInt(_throwSpeedMagnitude * 100F) + " %";

			// The line texture scrolls faster for stronger throws.
			_textureOffset.x -= _throwSpeedMagnitude * 10F * Time.deltaTime;
			_lineRenderer.material.mainTextureOffset = _textureOffset;
			yield return null;
		}
		_lineRenderer.enabled = false;
	}

	IEnumerator BackToIdle () {
		yield return null;
		do {
			_armCurrentAngle = Mathf.MoveTowards(_armCurrentAngle, _armInitialAngle, 240F * Time.deltaTime);
			_armPivotEuler.z = _armCurrentAngle;
			_armPivot.eulerAngles = _armPivotEuler;
			yield return null;
		} while (Mathf.Abs(_armCurrentAngle - _armInitialAngle) > 0.01F);
	}

	void OnThrow (Vector3 _speed) {
		// Setting the flag ends the arrow loop on its next frame and keeps trajectory sampling
		// running.
		_thrown = true;
		StartCoroutine(CaptureTrajectory());
		StartCoroutine(BackToIdle());
	}
}
