/*
 * Marks a drop zone with one cannon material and has no behavior of its own.
 */
using UnityEngine;

public class CannonQTEDropZone : MonoBehaviour
{
    public CannonEvent.CannonMaterials material;

}
