/*
 * Lets the player pick up one cannon material tile at a time with touch or mouse and drag it. A
 * new press is tested against tilesMask colliders, and the tile's Grab decides whether it is
 * taken. While a tile is held, moves of the same finger or the held button go to Drag. When that
 * input ends, Release is called and the held state is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class CannonQTEInput : MonoBehaviour {

	Camera _camera;

	CannonQTEMaterial _draggedTile;

	public LayerMask tilesMask;

	RaycastHit _hitInfo;

	Vector3 _grabPoint;

	//Variables para móvil
	int _fingerID = -1;

	public float distanceToCamera = 10;
	float _cameraZ = -10;

	void Start () {
		_camera = Camera.main;
		_cameraZ = _camera.transform.position.z;
	}

	void LateUpdate () {
		if (!_draggedTile) {
			//Si es móvil
			if (Input.touchSupported) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch(i);
					if(touch.phase == TouchPhase.Began) {
						if(CheckGrab(touch.position, touch.fingerId)) {
							break;
						}
					}
				}
			} else if (Input.GetMouseButtonDown(0)) {
				CheckGrab(Input.mousePosition, 1);
			}
		} else {
			bool dragging = false;
			//Si es móvil
			if (Input.touchSupported) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch(i);
					if(touch.fingerId == _fingerID && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
						dragging = true;
						if(touch.phase == TouchPhase.Moved) {
							DragTile(touch.position);
						}
						break;
					}
				}
			} else if (Input.GetMouseButton(0)){
				dragging = true;
				DragTile(Input.mousePosition);
			}
			// Reached when the tracked finger ended, was cancelled or vanished, or the mouse
			// button is up.
			if (!dragging) {
				_draggedTile.Release();
				_draggedTile = null;
				_fingerID = -1;
			}
		}
	}

	bool CheckGrab (Vector3 touchPoint, int fingerId) {
		Collider2D coll = Physics2D.OverlapPoint(_camera.ScreenToWorldPoint(touchPoint), tilesMask);
		
		if (coll){
			_draggedTile = coll.transform.GetComponent<CannonQTEMaterial>();
			// Sets the screen point's depth to the camera-to-tile distance so the world point
			// lands on the tile's plane; for example, camera z -10 and tile z 0 give 10.
			touchPoint.z = coll.transform.position.z - _cameraZ;
			_grabPoint = _camera.ScreenToWorldPoint(touchPoint);
			if (_draggedTile.Grab(_grabPoint)) {
				_fingerID = fingerId;
				return true;
			} else {
				_draggedTile = null;
			}
		}
		return false;
	}
	
	void DragTile (Vector3 touchPoint) {
		_grabPoint = _camera.ScreenToWorldPoint(touchPoint);
		_draggedTile.Drag(_grabPoint);
	}
}
