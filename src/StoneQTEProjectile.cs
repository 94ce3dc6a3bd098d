/*
 * Flies a stone thrown through StoneQTEInput.OnThrow, adding gravity to its speed on each physics
 * step, and reports the outcome through static events. OnHit fires when its trigger meets a
 * collider tagged "Target". OnMiss fires when it meets anything else or stays airborne past five
 * seconds. Initialize puts the stone back at its start, hidden but with its collider on, ready for
 * the next throw.
 */
using UnityEngine;
using System.Collections;

public class StoneQTEProjectile : MonoBehaviour {

	public delegate void MissedAction();
	public static event MissedAction OnMiss;

	public delegate void HitAction();
	public static event HitAction OnHit;

    private enum StoneState { WAITING, FLYING, HIT}

	public ParticleSystem _fx;
	
    private Vector3 _initialLocalPosition;
    private Vector3 _position;
    private Vector3 _speed = Vector3.zero;

    private SpriteRenderer _sr;
    private Collider2D _collider;

    private StoneState _state;

	public float _gravity = 1f;
	public float _speedFactor = 1f;

	private void Awake () {

        _sr = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();
        _initialLocalPosition = transform.localPosition;

        HideStone();
	}

    public void Initialize() {

        transform.localPosition = _initialLocalPosition;
        _state = StoneState.WAITING;
        _sr.enabled = false;
        _collider.enabled = true;
    }

    private void OnEnable() {

		StoneQTEInput.OnThrow += Throw;
    }

    private void OnDisable() {
		
		StoneQTEInput.OnThrow -= Throw;
	}
	
	private void Throw(Vector3 _throwSpeed){
		// The incoming vector is at most 1 long, so _speedFactor is the greatest launch speed in
		// units per second.
		_speed = _throwSpeed * _speedFactor;
		_sr.enabled = true;
		
		StartCoroutine(Fly());
	}
    
    private IEnumerator Fly() {

        // When the deadline passes, HideStone sets the state to HIT, which ends the loop after
        // that step.
        float _deadLine = Time.timeSinceLevelLoad + 5f;

        _position = this.transform.position;
		_state = StoneState.FLYING;

        while (_state == StoneState.FLYING) {

            if (Time.timeSinceLevelLoad > _deadLine) {

                HideStone();
				if(OnMiss != null) OnMiss();

            } else {
                
		        _speed.y -= _gravity * Time.deltaTime;
		        _position += _speed * Time.deltaTime;
		        transform.position = _position;
            }

            yield return new WaitForFixedUpdate();
        }

        
    }

    private void OnTriggerEnter2D(Collider2D _col) {

        if (_state == StoneState.FLYING) {

            // Hiding first sets the state to HIT, so a second trigger during the same flight is
            // ignored and Fly stops.
            HideStone(true);
            
            if (_col.tag == "Target") {

				if(OnHit != null) OnHit();

            } else {
                
				if(OnMiss != null) OnMiss();
            }
        }
    }
   
    private void HideStone(bool _particles = false) {

        _state = StoneState.HIT;

        _sr.enabled = false;
        _collider.enabled = false;

		if(_particles) {
			
            _fx.transform.position = _position;
			_fx.Play();
		}
	}
}
