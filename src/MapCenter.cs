/*
 * An InGameObject that adds only an inspector camera size, 15 by default.
 */
using UnityEngine;

public class MapCenter : InGameObject {

    [Header("Map Center")]
    public float cameraSizeOnCenter = 15f;
}
