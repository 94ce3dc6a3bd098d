using System.Xml.Serialization;

/// <summary>
/// A map object: what it is, its ID for links, its floor, its help bubble and its transform (local
/// to the InGameObjects container). Only the element of its own type is written, for example
/// &lt;chest .../&gt; for a CHEST; the others stay null.
/// </summary>
public class ObjectXML {
    [XmlAttributeAttribute("type")]
    public InGameObject.InGameObjectType type;

    [XmlAttributeAttribute("objectID")]
    public int objectID;

    [XmlAttributeAttribute("floor")]
    public int floor;

    [XmlAttributeAttribute("helpBubbleImageType")]
    public BubbleImageType helpBubbleImageType;

    public TransformXML transform = new TransformXML();

    public ObjectsTypeXML.DockXML dock;
    public ObjectsTypeXML.SabioXML sabio;
    public ObjectsTypeXML.ChestXML chest;
    public ObjectsTypeXML.MovingPlatformXML movingPlatform;
    public ObjectsTypeXML.MovingSpikedBallXML movingSpikedBall;
    public ObjectsTypeXML.MinesXML mine;
    public ObjectsTypeXML.KeyXML key;
    public ObjectsTypeXML.MapCenterXML mapCenter;
    public ObjectsTypeXML.SwitchXML switchObject;
    public ObjectsTypeXML.BreakableWallXML breakableWall;
    public ObjectsTypeXML.DoorXML door;
    public ObjectsTypeXML.BarrierXML barrier;
    public ObjectsTypeXML.CarnivorousPlantXML carnivorousPlant;
    public ObjectsTypeXML.ManivelaXML manivela;
    public ObjectsTypeXML.ThrowStonesXML throwStones;
    public ObjectsTypeXML.UsableCannonXML usableCannon;
    public ObjectsTypeXML.BoatXML boat;
    public ObjectsTypeXML.BoxXML box;
    public ObjectsTypeXML.VaseXML vase;
    public ObjectsTypeXML.BombardmentZoneXML bombardmentZone;
    public ObjectsTypeXML.BombardmentPointXML bombardmentPoint;
    public ObjectsTypeXML.BarrelXML barrel;
    public ObjectsTypeXML.CannonGroupXML cannonGroup;

    public ObjectXML() {
    }
}
