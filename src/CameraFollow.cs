/*
 * Eases the camera toward a target plus offsets in each late update, and searches for the player
 * tag while it has no target. Instance returns the last instance to wake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float yOffset = 1f;
    public float xOffset;
    public float dampTime = 2f;
    public GameObject target;
	private Transform _targetTransform;
 
	public bool activeFollow = true;
 
    private Vector3 _newPosition = Vector3.zero;
	
	private static CameraFollow s_cameraFollow = null;
	public static CameraFollow Instance
	{
		get
		{
			return s_cameraFollow;	
		}
	}
 
	void Awake()
	{
		s_cameraFollow = this;
	}
	
    void LateUpdate() 
    {
		if(!activeFollow)
		{
			return;	
		}
		
        if(target) 
		{
			if(!_targetTransform)
			{
				_targetTransform = target.transform;
			}
			
			_newPosition.x = _targetTransform.position.x + xOffset;
			_newPosition.y = _targetTransform.position.y + yOffset;
			_newPosition.z = -10f;
 
			// Closes deltaTime×dampTime of the gap per frame, about 3.3% at 60 fps with dampTime
			// 2, so movement slows near the target.
			transform.position = Vector3.Lerp(transform.position, _newPosition, Time.deltaTime * dampTime);
	    } 
		else 
		{
			target = GameObject.FindGameObjectWithTag(TagManager.TagPlayer);
	    }
    }
	
	public void changeTarget(GameObject newTarget)
	{
		target = newTarget;
		_targetTransform = null;	
	}
}
