using UnityEngine;

/// <summary>
/// A maths zone button in the menu: opens the maths puzzle with its settings.
/// </summary>
public class MathGameFromMenu : MonoBehaviour
{
    public MathSettingsSO _mathSettings;

    public void ButtonPressed()
    {
        GameManager.Instance.GoToMathPuzzle(this);
    }
}
