using System.Xml.Serialization;

/// <summary>
/// One entry of a cannon's firing pattern. A missing attribute keeps Cannon.CannonFireInterval's
/// default.
/// </summary>
public class FireIntervalXML {
    [XmlAttributeAttribute("projectileSpeed")]
    public float projectileSpeed = 6f;

    [XmlAttributeAttribute("cooldownForNextFire")]
    public float cooldownForNextFire = 1.2f;

    public FireIntervalXML() {
    }

    public FireIntervalXML(Cannon.CannonFireInterval fireInterval) {
        this.projectileSpeed = fireInterval.projectileSpeed;
        this.cooldownForNextFire = fireInterval.cooldownForNextFire;
    }
}
