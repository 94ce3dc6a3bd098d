using UnityEngine;

/// <summary>
/// Seconds left of a timed maths round.
/// </summary>
public class MathTimer : MonoBehaviour
{
    [Tooltip("Shows the seconds left. Left empty, the first EasyFontTextMesh in the children")]
    public EasyFontTextMesh secondsText;

    int _seconds = -1;

    void Awake()
    {
        if (secondsText == null)
            secondsText = GetComponentInChildren<EasyFontTextMesh>(true);
    }

    /// <summary>
    /// A new round of this many seconds, shown full.
    /// </summary>
    public void Initialize(int seconds)
    {
        _seconds = -1;
        Seconds = seconds;
    }

    public int Seconds
    {
        set
        {
            // Set every frame: the text changes only when the second does.
            if (value == _seconds)
                return;

            _seconds = value;

            if (secondsText != null)
                secondsText.Text = _seconds.ToString();
        }
    }
}
