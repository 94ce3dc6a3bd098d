/*
 * Cannon that, once activated, hides its prompts, has LevelManager move the camera to the target
 * and back, and plays a facing-specific fire animation. FireProjectile launches the cannon ball
 * from spawnPoint toward objectToActivate and activates the target on arrival. showPartOfCatapult
 * reveals the rope, handle or ball as each material is gathered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UsableCannon : InteractuableObject
{
    [Header("UsableCannon")]
    public float cannonBallSpeed = 20;
    public InputManager.DireccionesPad facing = InputManager.DireccionesPad.NE;
    public Transform spawnPoint;
    public GameObject rope;
    public GameObject handle;
    public GameObject cannonBall;


    public override void Activate(InteractuableObject activator = null)
    {
        if (objectToActivate != null)
        {
            if (quickTimeEvent == QuickTimeEventManager.QuickTimeEvents.None)
            {
                OnActive();
            }
            else
            {
                QuickTimeEventManager.Instance.activateQTE(quickTimeEvent, OnActive);
            }
        }
        else
        {
            ActivationRange.SetActive(false);
            Debug.Log("Este objeto " + gameObject.name + " no ha activado nada porque no tiene nada que activar");
        }
    }

    public void OnActive()
    {
        ActivationRange.SetActive(false);
        highlightHalo.SetActive(false);
        pressablePart.SetActive(false);
        LevelManager.Instance.moveCameraToAndBackAgain(Camera.main.transform.position, objectToActivate.transform.position, playFireAnim, 3);
    }

    public void playFireAnim()
    {
        // The state name is built from facing, so NE plays CatapultFireNE; each facing needs a
        // matching animator state.
        GetComponent<Animator>().Play("CatapultFire" + facing.ToString());
    }

    public void FireProjectile()
    {
        StartCoroutine(moveCannonBall());
        ObjectiveArrowManager.Instance.setNewObjectiveToPoint(null);
    }

    IEnumerator moveCannonBall()
    {
        cannonBall.transform.position = spawnPoint.position;
        // Unparenting keeps the ball's flight independent of the cannon's transform.
        cannonBall.transform.parent = null;
        cannonBall.SetActive(true);

        // The target position is read every frame, so a moving target is followed; at the default
        // speed of 20 and 60 fps the ball advances about 0.33 units per frame and stops within 0.5
        // units.
        while (Vector2.Distance(cannonBall.transform.position, objectToActivate.transform.position) >= 0.5f)
        {
            float step = cannonBallSpeed * Time.deltaTime;
            cannonBall.transform.position = Vector3.MoveTowards(cannonBall.transform.position, objectToActivate.transform.position, step);
            yield return null;
        }
        cannonBall.SetActive(false);
        objectToActivate.Activate(this);
    }

    public void showPartOfCatapult(CannonEvent.CannonMaterials material)
    {
        switch (material)
        {
            case CannonEvent.CannonMaterials.Rope:
                rope.SetActive(true);
                break;
            case CannonEvent.CannonMaterials.Handle:
                handle.SetActive(true);
                break;
            case CannonEvent.CannonMaterials.CannonBall:
                cannonBall.SetActive(true);
                break;
        }
    }
}
