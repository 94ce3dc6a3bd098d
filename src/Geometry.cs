/*
 * Converts isometric tile sizes from pixels to world units and maps a vertical position and floor
 * to a sprite sorting order, so lower rows and higher floors are drawn in front.
 */
using UnityEngine;

public class Geometry
{
    public static float pixelsPerUnit = 100;
    public static float TileVerticalPixels = 114.5f;
    public static float TileHorizontalPixels = 199;
    public static float TileThicknessPixels = 80f;

    /// <summary>
    /// Static initializers run in textual order, so pixelsPerUnit must stay declared above these.
    /// </summary>
    public static float TileVerticalDiagonal = TileVerticalPixels / pixelsPerUnit;
    public static float TileHorizontalDiagonal = TileHorizontalPixels / pixelsPerUnit;
    public static float TileThickness = TileThicknessPixels / pixelsPerUnit;
    public static float FloorHeight = TileThickness / 2;


    public static int TileSortingLayerRowOffset = -120;
    public static int TileSortingLayerFloorOffset = 40;
    public static int SortingOffset => TileSortingLayerFloorOffset / 2 - TileSortingLayerRowOffset;
    private static float yOffset = 0.15f;

    /// <summary>
    /// Method calculates registry item's sortingLayer
    /// </summary>
    /// <param name="y">Vertical position</param>
    /// <returns>Sorting layer</returns>
    public static int CalculateGroundSorting(float y, int floor = 0, float yCorrection = -0.4f)
    {
        y -= floor * FloorHeight + yOffset + yCorrection;

        // Rows are half a vertical diagonal (0.5725) tall; y=0 on floor 0 becomes 0.25, so the row
        // is 0 - 2 = -2.
        int result = (Mathf.FloorToInt(y / (TileVerticalDiagonal / 2)) - 2);

        // Row offset is negative, so row -2 gives 240 and sorts in front; floor 1 adds 40.
        return (result * TileSortingLayerRowOffset) + (floor * TileSortingLayerFloorOffset);
    }
}
