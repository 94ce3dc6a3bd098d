/*
 * Base class whose ButtonPressed each clickable button overrides.
 */
using UnityEngine;

public abstract class ButtonParent : MonoBehaviour
{
    public abstract void ButtonPressed();
}     
