using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A Vector3 in the map XML, as three attributes: &lt;position x="1" y="2" z="0"/&gt;.
/// </summary>
public class Vector3XML {
    [XmlAttributeAttribute("x")]
    public float x;

    [XmlAttributeAttribute("y")]
    public float y;

    [XmlAttributeAttribute("z")]
    public float z;

    public Vector3XML() {
    }

    public Vector3XML(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3 getVector3() {
        return new Vector3(x, y, z);
    }
}
