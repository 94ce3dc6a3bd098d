/*
 * Blocking marker that reports the floor of its InGameObject owner, taken from the parent in Awake
 * when none is assigned, and 0 when there is none.
 */
using UnityEngine;

public class NonPassable : MonoBehaviour
{
    public InGameObject _ingameObjectParent;

    public int floor
    {
        get
        {
            if(_ingameObjectParent != null)
            {
                return _ingameObjectParent.floor;
            }
            return 0;
        }
    }

    void Awake()
    {
        if(_ingameObjectParent == null && transform.parent != null)
        {
            _ingameObjectParent = transform.parent.GetComponent<InGameObject>();
        }
    }
}
