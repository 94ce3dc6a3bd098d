using UnityEngine;
using System.Collections;

/// <summary>
/// Slingshot input state machine: WAITING until the character is grabbed, PULLING while held,
/// THROWN once released with enough power. Starts in THROWN so nothing is captured until Initialize
/// runs.
/// </summary>
public class StoneQTEInput : MonoBehaviour 
{
    private enum InputState {WAITING, PULLING, THROWN }

	public delegate void ThrowAction(Vector3 startSpeed);
	/// <summary>
	/// Static event; every listening projectile receives the same clamped launch velocity.
	/// </summary>
	public static event ThrowAction OnThrow;

    // La dirección del giro es el angulo entre el punto de pulsación y el punto de release
    public float _minAngle;                                // El ángulo va de 0º a 90º en el eje X

	private Vector3 _minAngleVector;
	private Vector3 _maxAngleVector;
    private Vector3 _throwSpeed;
	private float _throwMagnitude;
	private float _throwSpeedAngle;

    private InputState _state;                              // El estado actual del input
    public LayerMask _characterMask;                        // Mascara de capas para representar el personaje en la escena

    private Collider2D _characterCollider;                  // El área del personaje en la que se puede clicar para que 
    private Vector3 _grabPoint;                             // Punto donde pulsamos el personaje
    private Vector3 _releasePoint;                          // Punto donde soltamos la tirachinas después de tirar de ella        
    private Vector3 _padInput;                              // Velocidad a lanzar
    private int _fingerID = -1;                             // Identificador del dedo que ha capturado la tirachinas

	public float _maxAngle =45;                           	// El ángulo varía entre 0º y 90, siendo 45 la media
    private float _maxMagnitude = 3;                       	// Distancia máxima a estirar la tirachinas para obtener la máxima potencia

    private Camera _camera;                                 // La cámara principal

	public Animator _animCharacter;							//Animator del personaje
    #region PROPERTIES

    // Calcula la dirección en la que el personaje debe girar en funcion de la posicion del punto de grab
    // y la posición actual de la tirachinas
    // Comprende el foco de la tirachinas dentro de un rango de ángulos
    public Vector3 ThrowSpeed {

        get {

            // Vector que calcula la distancia entre la posición de solte y el punto de grab 
            // La dirección del vector nos la dará Normalize
            float distance = Vector3.Distance(_grabPoint, _releasePoint) / _maxMagnitude;

            // Limita la potencia máxima
            if (distance > 1) distance = 1;

            // Direction runs from release to grab, opposite to the drag, like a slingshot. When
            // both points match, Normalize returns zero, so there is no throw.
            return Vector3.Normalize(_grabPoint - _releasePoint) * distance;
        }
    }
	
	/// <summary>
	/// Keeps the throw direction between _minAngle and _maxAngle, measured from +X, and preserves
	/// the magnitude. Example: a 60° throw with max 45 is rotated onto the 45° vector.
	/// </summary>
	public Vector3 LimitedThrowSpeed{
		get{
			_throwSpeed = ThrowSpeed;
			_throwMagnitude = _throwSpeed.magnitude;
			_throwSpeedAngle = Mathf.Atan2(_throwSpeed.y, _throwSpeed.x) * Mathf.Rad2Deg;
			
			// Atan2 gives -180..180, so a backward throw (for instance 170°) exceeds the max and
			// snaps to the max angle, while a downward one snaps to the min.
			if(_throwSpeedAngle < _minAngle)
				_throwSpeed = _minAngleVector * _throwMagnitude;
			else if(_throwSpeedAngle > _maxAngle)
				_throwSpeed = _maxAngleVector * _throwMagnitude;
			
			return _throwSpeed;
		}
	}

    #endregion

    #region UNITY_CALLBACKS

	private void Awake () 
	{
        _camera = Camera.main;
		_padInput = new Vector3(0 , 0 ,0);
		
		// The unit vectors are built once from the inspector angles, so changing them at runtime
		// has no effect until the next Awake.
		_minAngleVector = new Vector3(	Mathf.Cos(_minAngle * Mathf.Deg2Rad), 
										Mathf.Sin(_minAngle * Mathf.Deg2Rad));
		
		_maxAngleVector = new Vector3(	Mathf.Cos(_maxAngle * Mathf.Deg2Rad), 
										Mathf.Sin(_maxAngle * Mathf.Deg2Rad));
		
		// Keeps CaptureInput's loop closed until Initialize sets WAITING and starts the coroutine.
		_state = InputState.THROWN;
	}

    /// <summary>
    /// Runs once per frame until THROWN. Each Initialize call starts a new coroutine, so calling it
    /// while one is still looping runs two.
    /// </summary>
    private IEnumerator CaptureInput () {

        // Captura eventos de input hasta el lanzamiento
        while (_state != InputState.THROWN) {

            // Capturar input a la espera de pulsar o hasta soltar
            switch(_state) {

                case InputState.WAITING:

                    // disponible en plataformas movil
                    if (Input.touchSupported) {

                        int _numTouches = Input.touchCount;

                        for (int i = 0; i < _numTouches; i++) {

                            Touch _touch = Input.GetTouch (i);

                            // Click down
                            if (_touch.phase == TouchPhase.Began) {

                                // The break only leaves the touch loop; only the first finger that
                                // lands on the character is taken.
                                if (CheckGrab(_touch.position, _touch.fingerId)){
									_animCharacter.SetTrigger("PrepararLanzamiento");
									break;
								}

                            }
                        }
                    // Funciona con raton y panel tactil del PC
                    } else {

                        // Pulsación del ratón
                        if (Input.GetMouseButtonDown(0)) {
							
							// Mouse input uses the fixed id 1; in the mouse branch _fingerID is
							// never compared.
							if (CheckGrab(Input.mousePosition, 1))
								_animCharacter.SetTrigger("PrepararLanzamiento");
                        }
                    }
                    break;

                case InputState.PULLING:

                    bool _hasTouched = false;

                    // disponible en plataformas movil
                    if (Input.touchSupported) {

                        int _numTouches = Input.touchCount;

                        for (int i = 0; i < _numTouches; i++) {

                            Touch _touch = Input.GetTouch (i);

                            if (_touch.fingerId == _fingerID) {

                                // Ending or cancelling the owning finger falls through to Release.
                                // A stationary finger keeps the pull without moving the release
                                // point.
                                if(_touch.phase != TouchPhase.Ended && _touch.phase != TouchPhase.Canceled) {

                                    _hasTouched = true;
                                   
                                    if(_touch.phase == TouchPhase.Moved)
                                        Pull(_touch.position);

                                    break;
                                }
                            }
                        }


                    // Funciona con raton y panel tactil del PC
                    } else {

                        if(Input.GetMouseButton (0)) {

                            _hasTouched = true;
                            Pull(Input.mousePosition);
                        }
                    }

                    // Triggered when the owning finger has disappeared or the mouse button is up,
                    // which counts as letting go.
                    if(!_hasTouched) Release();

                    break;
            }

            // Esperar hasta la próxima pulsación
            yield return null;
        }
    }

    // Comprobar que se ha pulsado en una posición con personaje en el mapa de mascaras;
    private bool CheckGrab(Vector3 touchPoint, int fingerId) {
       
		// The assignment is intentional: the collider found under the point is stored and tested
		// for null in one step.
		if((_characterCollider = Physics2D.OverlapPoint(_camera.ScreenToWorldPoint(touchPoint), _characterMask))) {

            _grabPoint = _camera.ScreenToWorldPoint(touchPoint);
            // Release starts at the grab point, so a tap without dragging yields zero power and
            // resets.
            _releasePoint = _grabPoint;
            _fingerID = fingerId;

            _state = InputState.PULLING;

            return true;
        }

    	return false;
    }


    // Recibe un callback UI cada vez que se arrastra algún dedo por el personaje
    private void Pull(Vector3 touchPoint){

        _releasePoint = _camera.ScreenToWorldPoint(touchPoint);
    }

    private void Release(){
		
		// Throws below 0.25 of normalized power are discarded and input restarts: Initialize starts
		// a new coroutine while this one, whose state never becomes THROWN, keeps looping.
		if(LimitedThrowSpeed.magnitude >= 0.25f){
            
	
			_state = InputState.THROWN;
			
			_fingerID = -1;
			if(OnThrow != null){
				// LimitedThrowSpeed is recomputed here; the result is the same because the points
				// have not changed since the check.
				OnThrow(LimitedThrowSpeed);
				_animCharacter.ResetTrigger("PrepararLanzamiento");
				_animCharacter.SetTrigger("Lanzamiento");
			}
		}
		else
			Initialize();
    }

    #endregion

    #region PUBLIC_METHODS

	public void Initialize () {
        
        _state = InputState.WAITING;
        _grabPoint = Vector3.zero;
        _releasePoint = Vector3.zero;

        StartCoroutine(CaptureInput());
	}

    #endregion

}
