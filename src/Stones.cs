/*
 * Interactable that passes three heights to its quick time event and, once that event calls
 * OnActive or at once when none is set, activates objectToActivate and disables its own activation
 * range.
 */
using UnityEngine;

public class Stones : InteractuableObject
{
    [Header("Stone parameters")]
    public int playerHeight = 1;
    public int obstacleHeight = 1;
    public int plantHeight = 1;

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
                // The heights go in the fixed order player, obstacle, plant.
                QuickTimeEventManager.Instance.activateQTE(quickTimeEvent, OnActive, new int[] { playerHeight, obstacleHeight, plantHeight });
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
        objectToActivate.Activate(this);
        ActivationRange.SetActive(false);
    }
}
