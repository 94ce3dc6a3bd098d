/*
 * Eases the main camera's orthographic size over a smoothed curve and, on each zoom frame,
 * repositions every BorderSnap in a shared static list. Each zoom method starts from the current
 * size and resets progress, so a new zoom picks up where the last one stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoomCameraEffect : MonoBehaviour
{
    float cameraBaseSize;

    float startSize;
    float endSize;
    bool zoom = false;
    float progress = 0;
	public float targetSize = 6f;
	
	[SerializeField]
	private float ZoomSpeed = 1.0f;
	
	/// <summary>
	/// Static list, built by the first BorderSnap that registers; OnDestroy discards it, so snaps
	/// that register later start a new list.
	/// </summary>
	private static List<BorderSnap> _bordersSnapList = null;

	private float _size;
	
    // Use this for initialization
    void Start()
    {
        cameraBaseSize = Camera.main.orthographicSize;
    }
	
	public static void addToRepositionArray(BorderSnap borderSnap)
	{
		if(_bordersSnapList == null)
		{
			_bordersSnapList = new List<BorderSnap>();
		}
		
		_bordersSnapList.Add(borderSnap);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(zoom)
		{
			
			// At ZoomSpeed 1 a zoom lasts about a second; clamping makes the last frame use
			// progress 1.
			progress += Time.deltaTime * ZoomSpeed;
			if (progress > 1)
			{
				progress = 1;
				zoom = false;
			}
			Camera.main.orthographicSize = Mathf.Lerp(startSize, endSize, EffectSteps.SmootherStep(progress));
			repositionHUD();
		}
	}
	
	public void repositionHUD()
	{
		_size = Camera.main.orthographicSize;
		
		if(_bordersSnapList == null)
		{
			return;
		}
		
		foreach(BorderSnap borderSnap in _bordersSnapList)
		{
			// Destroyed snaps stay in the list and fail Unity's null check.
			if(borderSnap != null)
			{
				borderSnap.Reposition(_size);
			}
		}
	}
	
	public void zoomOutCamera()
	{
		startSize = Camera.main.orthographicSize;
		endSize = targetSize;
		
		zoom = true;
		progress = 0;
	}
	
	public void zoomInCamera()
	{
		startSize = Camera.main.orthographicSize;
		endSize = cameraBaseSize;
		
		zoom = true;
		progress = 0;
	}

	public void zoomInCameraToChest()
	{
		startSize = Camera.main.orthographicSize;
		endSize = cameraBaseSize -1.0f;
		
		zoom = true;
		progress = 0;
	}
	
	void OnDestroy()
	{
		if(_bordersSnapList != null)
		{
			_bordersSnapList.Clear();
			_bordersSnapList = null;
		}
	}
}
