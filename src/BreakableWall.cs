/*
 * Wall that, on each Activate, plays its destroy animation and disables its prompt, range and
 * blocking object.
 */
using UnityEngine;

public class BreakableWall : InteractuableObject
{
    [Header("Breakable wall")]
    public GameObject NonPassable;

    public override void Activate(InteractuableObject activator = null)
    {
        GetComponent<Animator>().Play("Destroy");
        pressablePart.SetActive(false);
        ActivationRange.SetActive(false);
        NonPassable.SetActive(false);
    }
}
