/*
 * Runs the crank quick time event: the player holds a finger, the mouse or an axis on the crank
 * and sweeps it around its centre. Steps to the next pad direction in quick succession set a spin
 * budget that rotates the crank and pushes a barrier down, while the barrier keeps rising back
 * toward its start. Once the barrier has sunk more than distanceToBarrierBottom, the event shows
 * the win text, sets the player back to ON_LAND, hides itself and calls
 * manivelaActionWhenCompleted, which the quick time event manager assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManivelaEvent : MonoBehaviour {

	[Header("Barrera")]
	public GameObject barrierGO;
	Transform barrierTransform;
	float topYPos;
	public float returningSpeed = 0.3f;
	public float pushingSpeed = 0.3f;
	public float distanceToBarrierBottom = 2.18f;

	[Header("Manivela")]
	public Transform manivelaTransform;
	public Transform manivelaCenter;

	[Header("Manivela - Tutorial")]
	public GameObject tutorialGO;
	public float tutorialTime = 5;

	[Header("Manivela - rotation")]
	public float rotationMultiplier = 2.3f;
	Vector3 rotationVector = Vector3.zero;

	[Header("Manivela - finger detection")]
	public float turningWaitTime = 1;
	float currentTurningWaitTime;
	public LayerMask mascaraQuickTimeEvent, mascaraBotones;

	public GameObject TextWin;
	
	Vector3 posEscena;
	Camera _mainCamera;

	Collider2D colliderTocado;

	private enum EstadosInput {
		REPOSO, 
		DEDO_PULSADO
	}
	
	EstadosInput _estado;

	float timeToSpare;
	int _dedoActual = -1;

	Vector3 posEscenaAnterior;

	bool isQTWCompleted = false;

	public float manivelaCenterThreshold = 0.5f;

	public float manivelaRadius = 2;

	
	Vector2 _infoPad = Vector3.zero;

	InputManager.DireccionesPad _direccionPad;
	InputManager.DireccionesPad _previousDireccionPad;

	public QuickTimeEventManager.ActionWhenCompletedDelegate manivelaActionWhenCompleted;

	//	--------Unity methods

	void Start () {
		barrierTransform = barrierGO.transform;
		topYPos = barrierTransform.localPosition.y;

		_mainCamera = Camera.main;

		// Keeps touches from also arriving as mouse presses, so the mouse path below does not
		// handle the same finger twice.
		Input.simulateMouseWithTouches = false;

		// The tutorial finger runs only on the first crank event, and the flag is cleared first so
		// it is not shown again.
		if (GameManager.Instance.isFirtTimeQTEManivela()) {
			GameManager.Instance.setFirtTimeQTEManivela(false);
			StartCoroutine(beginTutorial());
		}
	}

	IEnumerator beginTutorial() {
		tutorialGO.SetActive(true);
		tutorialGO.GetComponent<Animator>().Play("FadeInFinger", -1, 0);
		yield return new WaitForSeconds(tutorialTime);
		tutorialGO.GetComponent<Animator>().Play("FadeOutFinger", -1, 0);
	}

	void OnEnable () {
		// On the first enable Start has not run yet, so the transform is still unset and the reset
		// is skipped.
		if (barrierTransform) {
			barrierTransform.localPosition = new Vector3(barrierTransform.localPosition.x, topYPos, barrierTransform.localPosition.z);
		}
		timeToSpare = 0;
		isQTWCompleted = false;

		TextWin.SetActive(false);
	 }

	IEnumerator OnQTECompleted() {

		isQTWCompleted = true;
		TextWin.SetActive(true);
		if (MusicManager.Instance) {
			MusicManager.Instance.MixMusic("VictoryQTE");
		}
		yield return new WaitForSeconds(1);
		LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
		gameObject.SetActive(false);
		manivelaActionWhenCompleted();
	}
	
	// Update is called once per frame
	void Update () {
		// Stops all input and barrier work during the one-second win delay, which also keeps the
		// completion coroutine from being started again.
		if(isQTWCompleted) {
			return;
		}
		
		if(barrierTransform.localPosition.y < topYPos) {
			barrierTransform.Translate(Vector3.up * returningSpeed * Time.deltaTime);
		}

		// Example: topYPos 3 and y 0.8 give a drop of 2.2, past the default 2.18, so the event
		// completes.
		if (topYPos - barrierTransform.localPosition.y > distanceToBarrierBottom) {
			StartCoroutine(OnQTECompleted());
		}

		_previousDireccionPad = _direccionPad;

		Vector3 auxPos = Vector3.zero;

		if (_estado == EstadosInput.DEDO_PULSADO) {
			if (timeToSpare > 0) {
				// Example with defaults: a step 0.2 s after the previous one leaves timeToSpare
				// 0.8, so prop is 0.8 and exp(1.84) is about 6.3. The crank then turns about 283
				// degrees per second while the barrier is pushed down at 0.24 units per second
				// against returningSpeed.
				float prop = timeToSpare / turningWaitTime;
				float multiplier = Mathf.Exp(prop * rotationMultiplier);
				rotationVector.z = multiplier * (-45) * Time.deltaTime;
				manivelaTransform.Rotate(rotationVector);

				barrierTransform.Translate(Vector3.down * pushingSpeed * prop * Time.deltaTime);
			}

			bool hayDedoEnPantalla = false;
			// Comprueba todos los dedos.
			foreach (Touch touch in Input.touches) {
				
				if (touch.fingerId == _dedoActual) {
					if (touch.phase == TouchPhase.Moved) {
						auxPos = _mainCamera.ScreenToWorldPoint(touch.position);
						MoverPad(auxPos);
						
						hayDedoEnPantalla = true;
					} else if (touch.phase == TouchPhase.Stationary) {
						hayDedoEnPantalla = true;
					}
				}
			}
			if (!hayDedoEnPantalla && Input.GetMouseButton(0) && _dedoActual == 0) {
				auxPos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
				MoverPad(auxPos);
				hayDedoEnPantalla = true;
			}
			
			if (!hayDedoEnPantalla) {
				if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) {
					if (_dedoActual == 0) {
						// Axis input is placed relative to the crank centre, so a full axis of 1
						// with manivelaRadius 2 gives a pad magnitude of 0.5, just meeting
						// manivelaCenterThreshold.
						auxPos = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) + manivelaCenter.position;
						MoverPad(auxPos);
						hayDedoEnPantalla = true;
					}
				}
			}
			
			// si no queda ningún dedo en pantalla, le marco a mano, como si lo hubiera soltado, para no tener problemas
			// si hay en la pantalla solo pulsaciones "falsas" ocasionadas, por ejemplo, por una alerta emergente.
			if (!hayDedoEnPantalla) {
				dedoSoltado();
				ActualizaDireccionPad();
			} else {
				ActualizaDireccionPad();
			}
			
			// A step counts only when the direction moved up by exactly one enum value since last
			// frame. If it came within turningWaitTime of the previous step, the leftover time
			// becomes the spin budget, and the window restarts either way.
			if (_previousDireccionPad == _direccionPad - 1) {
				if (currentTurningWaitTime > 0) {
					timeToSpare = currentTurningWaitTime;
				}
				currentTurningWaitTime = turningWaitTime;
			}
			timeToSpare -= Time.deltaTime;

			currentTurningWaitTime -= Time.deltaTime;
		} else {
			if (timeToSpare > 0) {
				float prop = timeToSpare / turningWaitTime;
				float multiplier = Mathf.Exp(prop * rotationMultiplier);
				rotationVector.z = multiplier * (-45) * Time.deltaTime;
				manivelaTransform.Rotate(rotationVector);

				barrierTransform.Translate(Vector3.down * pushingSpeed * prop * Time.deltaTime);
				timeToSpare -= Time.deltaTime;
			}
		}
		
		// Each new touch is checked for a button first. It takes the crank only if no input is
		// tracked and it lands on the quick time event layer, so the first such touch in a frame
		// wins.
		foreach (Touch touch in Input.touches) {
			// Si se ha pulsado la pantalla con ese dedo
			if (touch.phase == TouchPhase.Began) {
				auxPos = _mainCamera.ScreenToWorldPoint(touch.position);
				// Comprueba si la pulsación se ha hecho sobre un botón.
				Collider2D colBoton = Physics2D.OverlapPoint(auxPos, mascaraBotones);
				Collider2D colObj = Physics2D.OverlapPoint(auxPos, mascaraQuickTimeEvent);
				if (colBoton) {
					InputManager.Instance.BotonPulsado(colBoton);
				}
				// Si se ha pulsado sobre el escenario
				if (_estado == EstadosInput.REPOSO && colObj) {
					auxPos = _mainCamera.ScreenToWorldPoint(touch.position);
					// Primero avisamos de que se ha pulsado sobre el escenario
					dedoPulsado(auxPos, touch.fingerId);
				}
			}
		}
		
		// Como edición de Unity
		if (Input.GetMouseButtonDown(0) && _dedoActual < 0) {
			auxPos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
			// Comprueba si la pulsación se ha hecho sobre un botón
			Collider2D colBoton = Physics2D.OverlapPoint(auxPos, mascaraBotones);
			Collider2D colObj = Physics2D.OverlapPoint(auxPos, mascaraQuickTimeEvent);
			if (colBoton) {
				InputManager.Instance.BotonPulsado(colBoton);
			}
			
			if (_estado == EstadosInput.REPOSO && colObj) {
				auxPos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);
				// Primero avisamos de que se ha pulsado sobre el escenario
				dedoPulsado(auxPos, 0);
			}
		}

		if (Input.GetAxis("Horizontal") > 0.8f || Input.GetAxis("Vertical") > 0.8f) {
			if (_dedoActual < 0 && _estado == EstadosInput.REPOSO) {
				Debug.Log("Pillado");
				dedoPulsado(Vector3.zero, 0);
			}
		}

		posEscenaAnterior = auxPos;
	}

	void dedoPulsado(Vector3 pos, int dedo = 0) {
		_dedoActual = dedo;
		_estado = EstadosInput.DEDO_PULSADO;
	}

	void dedoSoltado() {
		_dedoActual = -1;

		_estado = EstadosInput.REPOSO;

		_infoPad = Vector3.zero;
	}


	void ActualizaDireccionPad() {
		// Vector2.Angle gives 0 to 180 degrees from up, and the sign of x picks the east or west
		// half. Sectors are 22.5 degrees wide, so (0.7, 0.7) at 45 degrees reads NE and (-0.7,
		// 0.7) reads NO.
		float ang = Vector2.Angle(Vector2.up, _infoPad);
		
		// Si el módulo es muy pequeño, no cuenta
		if (_infoPad.magnitude < manivelaCenterThreshold) {
			_direccionPad = InputManager.DireccionesPad.REPOSO;
		} else if (_infoPad.x > 0) {
			if (ang < 360 / 16f)
				_direccionPad = InputManager.DireccionesPad.N;
			else if (ang < 360 * 3 / 16f)
				_direccionPad = InputManager.DireccionesPad.NE;
			else if (ang < 360 * 5 / 16f)
				_direccionPad = InputManager.DireccionesPad.E;
			else if (ang < 360 * 7 / 16f)
				_direccionPad = InputManager.DireccionesPad.SE;
			else
				_direccionPad = InputManager.DireccionesPad.S;
		} else {
			if (ang < 360 / 16f)
				_direccionPad = InputManager.DireccionesPad.N;
			else if (ang < 360 * 3 / 16f)
				_direccionPad = InputManager.DireccionesPad.NO;
			else if (ang < 360 * 5 / 16f)
				_direccionPad = InputManager.DireccionesPad.O;
			else if (ang < 360 * 7 / 16f)
				_direccionPad = InputManager.DireccionesPad.SO;
			else
				_direccionPad = InputManager.DireccionesPad.S;
		}
	}

	void MoverPad(Vector3 pos) {
		// The offset from the crank centre is clamped to manivelaRadius and scaled to 0..1; with
		// radius 2, an offset of (3, 0) becomes (1, 0) and (1, 0) becomes (0.5, 0).
		Vector2 aux = pos - manivelaCenter.position;
		if (aux.magnitude > manivelaRadius) {
			aux = aux.normalized * manivelaRadius;
		}
		_infoPad = aux.normalized * (aux.magnitude / manivelaRadius);
		Debug.Log(_infoPad + " " + _direccionPad);
	}
}
