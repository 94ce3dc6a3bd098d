/// <summary>
/// Easing curves: progress 0..1 to 0..1.
/// </summary>
public static class EffectSteps
{
    /// <summary>
    /// Input isn't clamped: callers keep t within 0..1. EaseOut(0.5) = 0.75.
    /// </summary>
    public static float EaseOut(float t)
    {
        return 1 - (1 - t) * (1 - t);
    }

    public static float SmoothStep(float t)
    {
        return t * t * (3 - 2 * t);
    }

    public static float SmootherStep(float t)
    {
        return t * t * t * (t * (6 * t - 15) + 10);
    }
}
