using UnityEngine;

/// <summary>
/// Local position, rotation (Euler degrees) and scale of a map object. An element left out of the
/// file keeps its default: no move, no rotation, scale 1.
/// </summary>
public class TransformXML {
    public Vector3XML position = new Vector3XML();
    public Vector3XML rotation = new Vector3XML();
    public Vector3XML scale = new Vector3XML(1, 1, 1);

    public TransformXML() {
    }

    /// <summary>
    /// Copies the local values, since the loader writes them back in local space.
    /// </summary>
    public TransformXML(Transform transform) {
        this.position = new Vector3XML(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        this.rotation = new Vector3XML(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        this.scale = new Vector3XML(transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }
}
