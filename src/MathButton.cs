using UnityEngine;

/// <summary>
/// A button of the maths board (the exit, "GoToMenu"): its collider on MathInput's buttonsMask,
/// pressed by a tap or the gamepad, sends its message to MathManager.
/// </summary>
public class MathButton : MonoBehaviour
{
    public string message = "GoToMenu";

    bool _pressed;

    /// <summary>
    /// Only the first press counts: leaving the puzzle must not start twice.
    /// </summary>
    public void Press()
    {
        if (_pressed)
            return;

        _pressed = true;
        MathManager.Instance.ReceiveInput(message);
    }
}
