/*
 * Barrier that opens after all objects linked to it have activated it, showing the opening through
 * a camera move.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barrier : InteractuableObject
{
    [Header("Barrier")]
    public GameObject NonPassable;
    public Transform CameraPointToCinematic;
    public Animator barrierAnimator;


    public override void Activate(InteractuableObject activator = null)
    {
        if(activator != null)
        {
            objectsThatActivateMe.Remove(activator);
        }

        // Each linker's Start added one to this count. With two switches it goes 2, 1, 0 and the
        // barrier opens on the second activation. A null activator still counts down.
        numberOfActivationNeeded--;

        if(numberOfActivationNeeded <= 0)
        {
            if(barrierAnimator == null)
            {
                barrierAnimator = GetComponent<Animator>();
            }
            Debug.Log(transform.localPosition);
            NonPassable.SetActive(false);
            ActivationRange.SetActive(false);
            pressablePart.SetActive(false);



            // playOpenAnimation is passed as the callback, which is why the animator is fetched
            // just above.
            LevelManager.Instance.moveCameraToAndBackAgain(Camera.main.transform.position, CameraPointToCinematic.position, playOpenAnimation, 1);

        }
    }

    public void playOpenAnimation()
    {
        barrierAnimator.Play("Open", -1, 0f);
    }
}
