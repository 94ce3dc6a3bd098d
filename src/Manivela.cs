/*
 * Interactable that starts with its pressable part hidden and activation range shown. When
 * activated it forwards activation to objectToActivate, either at once or through the configured
 * quick time event, and OnActive then disables its own range and pressable part.
 */
using UnityEngine;

public class Manivela : InteractuableObject
{
    // Use this for initialization
    void Start()
    {
        base.Start();
        pressablePart.SetActive(false);
        ActivationRange.SetActive(true);
    }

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
                // OnActive is handed over as a callback, so reaching objectToActivate waits on the
                // quick time event manager calling it.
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
        pressablePart.SetActive(false);
        objectToActivate.Activate(this);
    }
}
