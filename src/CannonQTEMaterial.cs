using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A draggable cannon part; it locks into a drop zone of the same material or flies back to its
/// start.
/// </summary>
public class CannonQTEMaterial : MonoBehaviour {

	public CannonEvent cannonEventScript;

	public CannonEvent.CannonMaterials material;

	public LayerMask operationHolesMask;

	public GameObject pivote;

	public enum TileState {
		disabled,
		stopped,
		flyback,
		solving,
		flyforward,
		drag//	Siendo arrastrado
	}

	//Colider de la loseta para Raycast y eso
	Collider2D _collider;

	//Posición de inicio y final
	public Transform puntoDeInicio;
	public Transform puntoFinal;

	//Posición del bump en la que se guardará el material si se encaja
	Vector3 setPosition;

	//Velocidad a la que viajan de un sitio a otro
	const float _flightSpeed = 15;
	float _grabTimeStamp;

	//Estado de la loseta
	TileState _state;

	//Offset de movimiento del dedo para no mover del sitio la loseta con dedos gordos
	Vector3 _dragOffset = Vector3.zero;

	public bool isSet = false;

	void Awake () {
		_collider = GetComponent<Collider2D>();
	}

	/// <summary>
	/// Placed parts reappear at their final spot; others go back to the start and are only
	/// grabbable if the player owns the material.
	/// </summary>
	void OnEnable () {
		if (isSet) {
			transform.position = puntoFinal.position;
		}else {
			transform.position = puntoDeInicio.position;
			if (LevelManager.Instance.playerHasThisMaterial(material)) {
				pivote.SetActive(true);
				_state = TileState.stopped;
			} else {
				pivote.SetActive(false);
			}
		
		}
	}

	public bool Grab (Vector3 grabPoint) {
		if (isSet) {
			return false;
		}

		// A part the player does not own stays disabled and cannot be grabbed.
		if (_state != TileState.disabled) {
			_state = TileState.drag;
			// Keeps the offset from the touch to the part's centre so the part does not jump under
			// the finger; z is dropped so depth stays put.
			_dragOffset = grabPoint - transform.position;
			_dragOffset.z = 0;
			_grabTimeStamp = Time.timeSinceLevelLoad;
			return true;
		}

		return false;
	}

	public void Drag (Vector3 dragPoint) {
		if (_state == TileState.drag) {

			//Arrastramos la loseta
			Vector3 pos = dragPoint - _dragOffset;
			pos.z = transform.position.z;
			transform.position = pos;

			//Si la posición donde arrastra la loseta consigue colisionar con un hueco libre coincidiendo con este material, comprobamos que es el correcto y lo dejamos allí y comprobamos si se ha completado la catapulta o no
			Collider2D holeCollider = Physics2D.OverlapPoint(transform.position, operationHolesMask);
			// Checks during the drag too, so a part snaps in as soon as it passes over the right
			// hole without waiting for release.
			if (holeCollider && material == holeCollider.GetComponent<CannonQTEDropZone>().material) {

				setPosition = holeCollider.transform.position;
				isSet = true;
				StartCoroutine(SetMaterial());
				
				//Comprobar cuantos materiales han sido llenados
				cannonEventScript.CheckIsCatapultIsCompleted();

				//Mostrar parte de la catapulta
				UsableCannon usableCannon = GameObject.FindGameObjectWithTag(TagManager.usableCannon).GetComponent<UsableCannon>();
				usableCannon.showPartOfCatapult(material);

				//Ocultamos la imagen de la catapulta correspondiente de la interfaz del jugador
				HUDManager.Instance.hideCatapultElementFromUI(material);
			}
		}
	}

	public void Release () {
		if (_state == TileState.drag) {
			Collider2D holeCollider = Physics2D.OverlapPoint(transform.position, operationHolesMask);
			if (holeCollider && material == holeCollider.GetComponent<CannonQTEDropZone>().material) {
				
				setPosition = holeCollider.transform.position;
				isSet = true;
				StartCoroutine(SetMaterial());
				
				//Comprobar cuantos materiales han sido llenados
				cannonEventScript.CheckIsCatapultIsCompleted();

				//Mostrar parte de la catapulta
				UsableCannon usableCannon = GameObject.FindGameObjectWithTag(TagManager.usableCannon).GetComponent<UsableCannon>();
				usableCannon.showPartOfCatapult(material);

				//Ocultamos la imagen de la catapulta correspondiente de la interfaz del jugador
				HUDManager.Instance.hideCatapultElementFromUI(material);
			}

			//Si no se consigue encajar o metemos el dedo en un hueco pero estando el material es incorrecto, que vuelva

			if (_state != TileState.flyforward) {
				isSet = false;
				StartCoroutine(FlyBack());
			}
		}
	}

	//Se intenta meter el material en la máquina
	IEnumerator SetMaterial() {
		GetComponent<Animator>().Play("Highlight", -1, 0);
		float progress = 0;
		
		Vector3 flightOrigin = transform.position;
		Vector3 flightDestination = puntoFinal.position;
		// Speed is turned into progress per second: 15 units/s over a 5-unit gap gives 3, so the
		// flight takes about a third of a second.
		float speed = _flightSpeed/(flightDestination - flightOrigin).magnitude;

		_state = TileState.flyforward;
		// A new grab or flight changes the state and ends this loop early.
		while (_state == TileState.flyforward) {
			yield return null;

			progress += (Time.deltaTime * speed);
			if (progress > 1) {
				progress = 1;
				_state = TileState.solving;
			}
			
			Vector3 pos = Vector3.Lerp(flightOrigin, flightDestination, EffectSteps.EaseOut(progress));
			pos.z = transform.position.z;
			transform.position = pos;
		}
		_state = TileState.stopped;
	}

	//Vuelve a su posición inicial
	IEnumerator FlyBack () {
		float progress = 0;

		Vector3 flightOrigin = transform.position;
		Vector3 flightDestination = puntoDeInicio.position;
		float speed = _flightSpeed/(flightDestination - flightOrigin).magnitude;

		_state = TileState.flyback;
		while (_state == TileState.flyback) {
			yield return null;

			progress += (Time.deltaTime * speed);
			if (progress > 1) {
				progress = 1;
				// A flight forward that starts during the return wins; the collider and state are
				// then left to it.
				if (_state != TileState.flyforward) {
					_collider.enabled = true;
					_state = TileState.stopped;
				}
			}

			Vector3 pos = Vector3.Lerp(flightOrigin, flightDestination, EffectSteps.SmoothStep(progress));
			pos.z = transform.position.z;
			transform.position = pos;

		}
	}
}
