/*
 * Switch that activates objectToActivate either at once or through its quick time event callback,
 * then disables its activation range; with no target it only disables the range and logs.
 */
using UnityEngine;

public class Switch : InteractuableObject
{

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
            Debug.Log("Este switch no ha activado nada porque no tiene nada que activar");
        }            
    }

    public void OnActive()
    {
        objectToActivate.Activate(this);
        ActivationRange.SetActive(false);
    }
}
