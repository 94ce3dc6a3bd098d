using UnityEngine;

/// <summary>
/// Angle, rounding and interval helpers.
/// </summary>
public static class MyUtils
{
    public enum CompassDirections { N, NE, E, SE, S, SW, W, NW }

    /// <summary>FIRST is up-right, then counter-clockwise.</summary>
    public enum CartesiansQuadrants { FIRST, SECOND, THIRD, FOURTH }

    public static float Round(float value, int decimals)
    {
        return (float)System.Math.Round(value, decimals);
    }

    /// <summary>
    /// Degrees from "from" to "to", counter-clockwise from +x, in 0..360.
    /// </summary>
    public static float CalculateAngle(Vector3 from, Vector3 to)
    {
        float angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
        return angle < 0 ? angle + 360 : angle;
    }

    public static CartesiansQuadrants CalculateAngleQuadrant(float angle)
    {
        if (angle < 90) return CartesiansQuadrants.FIRST;
        if (angle < 180) return CartesiansQuadrants.SECOND;
        if (angle < 270) return CartesiansQuadrants.THIRD;
        return CartesiansQuadrants.FOURTH;
    }

    /// <summary>
    /// 45 degree sectors centred on each direction: E = 0, N = 90.
    /// </summary>
    public static CompassDirections CalculateAngleCompassDirection(float angle)
    {
        CompassDirections[] counterClockwiseFromE = { CompassDirections.E, CompassDirections.NE, CompassDirections.N, CompassDirections.NW,
            CompassDirections.W, CompassDirections.SW, CompassDirections.S, CompassDirections.SE };
        int sector = Mathf.RoundToInt(angle / 45f) % 8;
        return counterClockwiseFromE[sector < 0 ? sector + 8 : sector];
    }

    /// <summary>
    /// Maps value linearly from the interval fromA..fromB to toA..toB.
    /// </summary>
    public static float ConvertValueToADifferentInterval(float value, float fromA, float fromB, float toA, float toB)
    {
        return toA + (value - fromA) * (toB - toA) / (fromB - fromA);
    }
}
