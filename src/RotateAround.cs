/*
 * Each physics step, moves the object in a circle around a target's position about a chosen world
 * axis, while keeping its rotation fixed.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public Transform rotateAroundThis;
    public float m_rotationSpeed = 1.0f;
    public bool clockwise = true;

    Vector3 XAxisVector = new Vector3(1.0f, 0.0f, 0.0f);
    Vector3 YAxisVector = new Vector3(0.0f, 1.0f, 0.0f);
    Vector3 ZAxisVector = new Vector3(0.0f, 0.0f, 1.0f);

    public enum Axis { XAxis, YAxis, ZAxis };

    public Axis rotateAroundThisAxis;

    Vector3 axisVector;

    void FixedUpdate()
    {

        // Set axis we're going to rotate about
        if (rotateAroundThisAxis == Axis.XAxis)
            axisVector = XAxisVector;
        else if (rotateAroundThisAxis == Axis.YAxis)
            axisVector = YAxisVector;
        else if (rotateAroundThisAxis == Axis.ZAxis)
            axisVector = ZAxisVector;


        // Control if they go clockwise or anticlockwise
        if (clockwise)
        {
            // Negating the axis reverses the direction of the orbit.
            axisVector = axisVector * -1.0f;
        }

        // The angle is in degrees per fixed step, so the orbit speed follows the physics timestep.
        transform.RotateAround(rotateAroundThis.position, axisVector, m_rotationSpeed);
        // RotateAround also turns the object, so the rotation is reset and only the position
        // changes.
        transform.rotation = Quaternion.identity;

    }
}
