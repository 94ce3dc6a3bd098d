/*
 * Spins the object about its z axis at RotationSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class Rotate2D : MonoBehaviour
{
    public float RotationSpeed = 1;
    Vector3 eulerAngles;


    private void OnEnable()
    {
        // Re-read on enable so spinning resumes from the current orientation.
        eulerAngles = transform.eulerAngles;
    }

    private void Update()
    {
        eulerAngles.z += RotationSpeed * Time.deltaTime;
        transform.eulerAngles = eulerAngles;
    }
}
