using UnityEngine;

/// <summary>
/// Pulses the sprite's alpha along a sine wave at Frequency radians per second, starting from the
/// renderer's own colour.
/// </summary>
public class AlphaGlow : MonoBehaviour
{
    public float MinAlpha;
    public float MaxAlpha = 1;
    public float Frequency = 1;

    private Color color;
    private float alphaRange;
    private float progress;
    private float twoPi = 2 * Mathf.PI;
    private SpriteRenderer sr;

    // Start is called before the first frame update
    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        color = sr.color;
        // Clamp so that 0 <= MinAlpha <= MaxAlpha <= 1 before the range is taken.
        MinAlpha = Mathf.Min(Mathf.Max(MinAlpha, 0), 1);
        MaxAlpha = Mathf.Min(Mathf.Max(MaxAlpha, MinAlpha), 1);
        alphaRange = MaxAlpha - MinAlpha;
    }

    // Update is called once per frame
    private void Update()
    {
        progress += Time.deltaTime * Frequency;

        // Wrap the phase so it stays small over long play times.
        if (progress > twoPi)
        {
            progress -= twoPi;
        }

        // The sine is moved into 0..1, so the alpha stays between MinAlpha and MaxAlpha.
        color.a = alphaRange * (Mathf.Sin(progress) + 1) / 2 + MinAlpha;
        sr.color = color;
    }
}
