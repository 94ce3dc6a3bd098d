/*
 * Pins an object to an edge, corner or centre of the main orthographic camera view and scales it
 * with zoom. Start stores the starting camera size, scale and aspect, and registers the object
 * with ZoomCameraEffect, which calls Reposition with each new size.
 */
using UnityEngine;

public class BorderSnap : MonoBehaviour
{
	public enum Side
	{
		left,
		center,
		right
	};

	public enum Height
	{
		top,
		middle,
		bottom
	};

	public bool startDisable;
	public Side _side;
	public Height _height;
	
	public float _horizontalDistance = 1.0f;
	public float _verticalDistance = 1.0f;
    Vector3 _initialScale = Vector3.zero;
    float _initialOrtographicSize = 5.0f;

	float _aspect;
	
	Vector3 pos = Vector3.zero;
	float _scaleChange = 1.0f;
	
	void Start()
	{
		ZoomCameraEffect.addToRepositionArray(this);

		_initialOrtographicSize = Camera.main.orthographicSize;
		_initialScale = transform.localScale;
		_aspect = Camera.main.aspect;
		
		Reposition(_initialOrtographicSize);

		if(startDisable) {
			gameObject.SetActive(false);
		}
	}
	
	public void Reposition(float ortographicSize)
	{
		_scaleChange = ortographicSize / _initialOrtographicSize;

		if(_side != Side.center){
			// Half-width is size times aspect, minus the scaled inset: size 5, aspect 1.78 and
			// distance 1 put a right snap 7.9 units right of the camera.
			pos.x = ((_side == Side.right)? 1:-1) * ((ortographicSize*_aspect) - _horizontalDistance*_scaleChange) + Camera.main.transform.position.x;
		}
		else{
			pos.x = Camera.main.transform.position.x;
		}

		if(_height != Height.middle){
			pos.y = ((_height == Height.top)?1:-1) * (ortographicSize - _verticalDistance*_scaleChange) + Camera.main.transform.position.y;
		}
		else{
			pos.y = Camera.main.transform.position.y;
		}

		transform.position = pos;
		transform.localScale = _initialScale*_scaleChange;
	}
}
