using UnityEngine;

/// <summary>
/// Settings of one maths zone in the menu, made from the Create Asset menu.
/// </summary>
[CreateAssetMenu(fileName = "MathSettings", menuName = "CydaDor/MathSettings", order = 7)]
public class MathSettingsSO : ScriptableObject
{
    [Tooltip("Sent with the maths analytics events")]
    public string nameForAnalytics;

    [Tooltip("Operation of the zone's timed rounds")]
    public MathOperation.OperationType operation;
}
