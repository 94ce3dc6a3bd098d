/*
 * Defines plain data classes that XmlSerializer reads and writes to describe each kind of placed
 * map object. Each class has a public parameterless constructor, which the serializer uses to
 * create instances on load. A second constructor copies values from live scene objects when a map
 * is saved. Fields marked with XmlAttributeAttribute become attributes of the object's element,
 * and unmarked public fields become child elements. List fields become a named wrapper element
 * holding one named item per entry. Subclasses of InteractuableObjectXML pass the six shared
 * arguments to its constructor and add only their own fields.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outer class holds no state of its own and only groups the data classes, which other code
/// names as ObjectsTypeXML.SomeXML.
/// </summary>
public class ObjectsTypeXML {
    public ObjectsTypeXML() {
    }

    /// <summary>
    /// Has no fields, so serializing one writes an empty element.
    /// </summary>
    public class CollectibleXML {
        public CollectibleXML() {
        }
    }

    public class CheckpointXML {
        public CheckpointXML() {
        }
    }

    public class BombardmentZoneXML {
        /// <summary>
        /// Written as a child element; the parameterless constructor leaves it null, so it stays
        /// null after loading if the map has no such element.
        /// </summary>
        public TransformXML activationRangeTransform;

        public BombardmentZoneXML() {
        }

        public BombardmentZoneXML(Transform transform) {
            this.activationRangeTransform = new TransformXML(transform);
        }
    }

    public class MapCenterXML {
        /// <summary>
        /// The initializer runs inside the parameterless constructor that the serializer calls. A
        /// map whose element lacks this attribute therefore loads with 15, while the second
        /// constructor overwrites the value with the saved one.
        /// </summary>
        [XmlAttributeAttribute("cameraSizeOnCenter")]
        public float cameraSizeOnCenter = 15f;

        public MapCenterXML() {
        }
        public MapCenterXML(float cameraSizeOnCenter) {
            this.cameraSizeOnCenter = cameraSizeOnCenter;
        }
    }

    public class BombardmentPointXML {
        /// <summary>
        /// None of these three timings carries an attribute marker, so each is written as its own
        /// child element.
        /// </summary>
        public float bombDropFrecuency;
        public float bombExplodeDelay;
        public float startDelay;

        public BombardmentPointXML() {
        }

        public BombardmentPointXML(float bombDropFrecuency, float bombExplodeDelay, float startDelay) {
            this.bombDropFrecuency = bombDropFrecuency;
            this.bombExplodeDelay = bombExplodeDelay;
            this.startDelay = startDelay;
        }
    }

    public class CannonGroupXML {
        public Vector3XML activationRangePosition;

        [XmlArrayAttribute("cannons")]
        [XmlArrayItemAttribute("cannon")]
        public List<CannonXML> cannonsXMLList = new List<CannonXML>();

        /// <summary>
        /// Defaults to 10 whenever a loaded element omits this value; the saving constructor always
        /// replaces it.
        /// </summary>
        public float activationColliderRadius = 10;

        public CannonGroupXML() {
        }

        /// <summary>
        /// Copies the activation position component by component into a Vector3XML. It then turns
        /// each cannon into a CannonXML in list order, capturing its transform, facing, fire
        /// intervals, projectile type and fire delay. An empty list produces an empty cannons
        /// wrapper, and a null list throws when the loop starts.
        /// </summary>
        public CannonGroupXML(List<Cannon> cannonList, Vector3 activationRangePosition, float activationColliderRadius) {
            this.activationColliderRadius = activationColliderRadius;
            this.activationRangePosition = new Vector3XML(activationRangePosition.x, activationRangePosition.y, activationRangePosition.z);

            foreach (var cannon in cannonList) {
                var transformXML = new TransformXML(cannon.transform);
                this.cannonsXMLList.Add(new CannonXML(cannon.facing, cannon.fireIntervals, cannon.projectile.projectileType, transformXML, cannon.delayToFire));
            }
        }
    }

    public class CannonXML {
        public TransformXML transform;

        [XmlAttributeAttribute("facing")]
        public InputManager.DireccionesPad facing;

        [XmlAttributeAttribute("delayToFire")]
        public float delayToFire;

        /// <summary>
        /// Only the projectile's type enum is stored, not the projectile object, and it is written
        /// as a child element because it has no attribute marker.
        /// </summary>
        public Projectile.ProjectileType projectile;

        [XmlArrayAttribute("fireIntervals")]
        [XmlArrayItemAttribute("fireInterval")]
        public List<FireIntervalXML> fireIntervalXMLList = new List<FireIntervalXML>();

        public CannonXML() {
        }

        /// <summary>
        /// Converts each Cannon.CannonFireInterval into a FireIntervalXML in the same order, so two
        /// intervals become two fireInterval items inside fireIntervals. The transform argument is
        /// stored as passed, not rebuilt here.
        /// </summary>
        public CannonXML(InputManager.DireccionesPad facing, List<Cannon.CannonFireInterval> fireIntervalList, Projectile.ProjectileType projectile, TransformXML cannonTransform, float delayToFire) {
            this.facing = facing;
            this.delayToFire = delayToFire;

            foreach (var interval in fireIntervalList) {
                this.fireIntervalXMLList.Add(new FireIntervalXML(interval));
            }

            this.projectile = projectile;
            this.transform = cannonTransform;
        }
    }

    public class InteractuableObjectXML {
        /// <summary>
        /// Unlike the other shared settings, this flag has no attribute marker, so it appears as a
        /// child element.
        /// </summary>
        public bool remotelyActivated;

        [XmlAttributeAttribute("highlightOnlyY")]
        public bool highlightOnlyY;

        [XmlAttributeAttribute("scaleMultiplier")]
        public float scaleMultiplier;

        [XmlAttributeAttribute("scaleSpeed")]
        public float scaleSpeed;

        [XmlAttributeAttribute("quickTimeEvent")]
        public QuickTimeEventManager.QuickTimeEvents quickTimeEvent;

        /// <summary>
        /// Stores the linked object as its integer objectID, so the link is saved as a number and
        /// not as an object reference.
        /// </summary>
        [XmlAttributeAttribute("objectToActivateID")]
        public int objectToActivateID;

        public InteractuableObjectXML() {
        }

        public InteractuableObjectXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) {
            // With no target the ID keeps its default of 0. An absent target is then written the
            // same way as a target whose objectID is 0.
            if (objectToActivate != null) {
                this.objectToActivateID = objectToActivate.objectID;
            }
            this.highlightOnlyY = highlightOnlyY;
            this.remotelyActivated = remotelyActivated;
            this.scaleMultiplier = scaleMultiplier;
            this.scaleSpeed = scaleSpeed;
            this.quickTimeEvent = quickTimeEvent;
        }
    }

    /// <summary>
    /// Adds nothing to the base class. The separate class gives this object kind its own serialized
    /// type, while the six shared values still pass through the base constructor.
    /// </summary>
    public class SwitchXML : InteractuableObjectXML {
        public SwitchXML() {
        }

        public SwitchXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class BoatXML : InteractuableObjectXML {
        public BoatXML() {
        }

        public BoatXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class UsableCannonXML : InteractuableObjectXML {
        public UsableCannonXML() {
        }

        public UsableCannonXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class BreakableWallXML : InteractuableObjectXML {
        public BreakableWallXML() {
        }

        public BreakableWallXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class DockXML : InteractuableObjectXML {
        [XmlAttributeAttribute("isBoatOnThisDock")]
        public bool isBoatOnThisDock;

        [XmlAttributeAttribute("onDestroyedFacing")]
        public InputManager.DireccionesPad onDestroyedFacing;

        public Vector3XML onBoatDestroyedPos;

        public DockXML() {
        }

        /// <summary>
        /// The three dock-specific values are set after the base constructor has filled the shared
        /// ones. The destroyed-boat position is copied component by component, so later changes to
        /// the source Vector3 do not affect the saved data.
        /// </summary>
        public DockXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent, bool isBoatOnThisDock, Vector3 onBoatDestroyedPos, InputManager.DireccionesPad onDestroyedFacing) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.isBoatOnThisDock = isBoatOnThisDock;
            this.onBoatDestroyedPos = new Vector3XML(onBoatDestroyedPos.x, onBoatDestroyedPos.y, onBoatDestroyedPos.z);
            this.onDestroyedFacing = onDestroyedFacing;
        }
    }

    public class BoxXML : InteractuableObjectXML {
        [XmlAttributeAttribute("numberOfCoins")]
        public int numberOfCoins;

        public BoxXML() {
        }

        public BoxXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent, int numberOfCoins) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.numberOfCoins = numberOfCoins;
        }
    }

    public class InitialHelpBreakXML : InteractuableObjectXML {
        [XmlAttributeAttribute("numberOfCoins")]
        public int numberOfCoins;

        public InitialHelpBreakXML() {
        }

        public InitialHelpBreakXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent,int numberOfCoins) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.numberOfCoins = numberOfCoins;
        }
    }

    public class InitialHelpMoveXML : InteractuableObjectXML {

        public InitialHelpMoveXML() {
        }

        public InitialHelpMoveXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class InitialHelpJumpXML : InteractuableObjectXML {

        public InitialHelpJumpXML() {
        }

        public InitialHelpJumpXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class InitialHelpOldmanXML : InteractuableObjectXML {

        public InitialHelpOldmanXML() {
        }

        public InitialHelpOldmanXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class CarnivorousPlantXML : InteractuableObjectXML {
        [XmlAttributeAttribute("amountOfDamage")]
        public int amountOfDamage;

        public CarnivorousPlantXML() {
        }

        public CarnivorousPlantXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent,int amountOfDamage) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.amountOfDamage = amountOfDamage;
        }
    }

    public class VaseXML : InteractuableObjectXML {
        [XmlAttributeAttribute("numberOfCoins")]
        public int numberOfCoins;

        [XmlAttributeAttribute("dropCollectible")]
        public bool dropCollectible;

        public VaseXML() {
        }

        /// <summary>
        /// Both vase-specific values are attributes; numberOfCoins and dropCollectible are stored
        /// independently, and neither constructor checks one against the other.
        /// </summary>
        public VaseXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent,int numberOfCoins, bool dropCollectible) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.numberOfCoins = numberOfCoins;
            this.dropCollectible = dropCollectible;
        }
    }

    public class BarrelXML : InteractuableObjectXML {
        [XmlAttributeAttribute("numberOfCoins")]
        public int numberOfCoins;

        public BarrelXML() {
        }

        public BarrelXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent,int numberOfCoins) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.numberOfCoins = numberOfCoins;
        }
    }

    public class DoorXML : InteractuableObjectXML {
        [XmlAttributeAttribute("keyNeeded")]
        public Door.KeysType keyNeeded;

        public DoorXML() {
        }

        /// <summary>
        /// The parameter order differs from its siblings: keyNeeded comes before highlightOnlyY.
        /// Callers must pass arguments in this position even though the base constructor receives
        /// them in its own order.
        /// </summary>
        public DoorXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, Door.KeysType keyNeeded, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.keyNeeded = keyNeeded;
        }
    }

    public class BarrierXML : InteractuableObjectXML {

        public BarrierXML() {
        }

        public BarrierXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
        }
    }

    public class ChestXML : InteractuableObjectXML {

        public ChestXML() {

        }

        public ChestXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {

        }
    }

    public class SabioXML : InteractuableObjectXML {

        public SabioXML() {

        }

        public SabioXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {

        }
    }

    public class ManivelaXML : InteractuableObjectXML {

        public ManivelaXML() {
        }

        public ManivelaXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed,  highlightOnlyY, quickTimeEvent) {
        }
    }

    public class ThrowStonesXML : InteractuableObjectXML {
        /// <summary>
        /// The three heights default to 1 when a loaded element lacks the matching attribute. The
        /// saving constructor overwrites all three.
        /// </summary>
        [XmlAttributeAttribute("playerHeight")]
        public int playerHeight = 1;

        [XmlAttributeAttribute("obstaclesHeight")]
        public int obstaclesHeight = 1;

        [XmlAttributeAttribute("plantHeight")]
        public int plantHeight = 1;

        public ThrowStonesXML() {
        }

        public ThrowStonesXML(InteractuableObject objectToActivate, bool remotelyActivated, float scaleMultiplier, float scaleSpeed, bool highlightOnlyY, QuickTimeEventManager.QuickTimeEvents quickTimeEvent, int playerHeight, int obstaclesHeight, int plantHeight) : base(objectToActivate, remotelyActivated, scaleMultiplier, scaleSpeed, highlightOnlyY, quickTimeEvent) {
            this.playerHeight = playerHeight;
            this.obstaclesHeight = obstaclesHeight;
            this.plantHeight = plantHeight;
        }
    }

    public class MovingPlatformXML {
        [XmlArrayAttribute("positionsToGo")]
        [XmlArrayItemAttribute("position")]
        public List<Vector3XML> positionsList = new List<Vector3XML>();

        [XmlAttributeAttribute("movingSpeed")]
        public float movingSpeed;

        [XmlAttributeAttribute("patrolActive")]
        public bool patrolActive;

        [XmlAttributeAttribute("waitTime")]
        public float waitTime;

        public MovingPlatformXML() {
        }

        /// <summary>
        /// Each 2D waypoint becomes a Vector3XML with z forced to 0, kept in list order. For
        /// example, (4, -2) is saved as (4, -2, 0) inside positionsToGo as a position item.
        /// </summary>
        public MovingPlatformXML(float movingSpeed, bool patrolActive, List<Vector2> vector2PositionsList, float waitTime) {
            this.patrolActive = patrolActive;
            this.movingSpeed = movingSpeed;
            this.waitTime = waitTime;

            foreach (var position in vector2PositionsList) {
                var positionXML = new Vector3XML(position.x, position.y, 0);
                this.positionsList.Add(positionXML);
            }
        }
    }

    public class MovingSpikedBallXML {
        [XmlArrayAttribute("positionsToGo")]
        [XmlArrayItemAttribute("position")]
        public List<Vector3XML> positionsList = new List<Vector3XML>();

        [XmlAttributeAttribute("movingSpeed")]
        public float movingSpeed;

        [XmlAttributeAttribute("patrolActive")]
        public bool patrolActive;

        [XmlAttributeAttribute("facePlayer")]
        public bool facePlayer;

        [XmlAttributeAttribute("waitTime")]
        public float waitTime;



        public MovingSpikedBallXML() {
        }

        /// <summary>
        /// Builds its waypoints the same way as MovingPlatformXML, with z set to 0 and order kept,
        /// and also records facePlayer as an attribute.
        /// </summary>
        public MovingSpikedBallXML(float movingSpeed, bool patrolActive, List<Vector2> vector2PositionsList, float waitTime, bool facePlayer) {
            this.patrolActive = patrolActive;
            this.movingSpeed = movingSpeed;
            this.waitTime = waitTime;
            this.facePlayer = facePlayer;

            foreach (var position in vector2PositionsList) {
                var positionXML = new Vector3XML(position.x, position.y, 0);
                this.positionsList.Add(positionXML);
            }
        }
    }

    public class MinesXML {
        [XmlAttributeAttribute("timeToExplode")]
        public float timeToExplode;

        [XmlAttributeAttribute("amountOfDamage")]
        public int amountOfDamage;

        public MinesXML() {
        }

        /// <summary>
        /// The arguments come in the opposite order to the field declarations: damage first, then
        /// the explosion time.
        /// </summary>
        public MinesXML(int amountOfDamage, float timeToExplode) {
            this.amountOfDamage = amountOfDamage;
            this.timeToExplode = timeToExplode;
        }
    }

    public class KeyXML {
        [XmlAttributeAttribute("keyType")]
        public Door.KeysType keyType;

        public KeyXML() {
        }

        public KeyXML(Door.KeysType keyType) {
            this.keyType = keyType;
        }
    }

    /// <summary>
    /// This class and every class after it up to the end of the outer class has only an empty
    /// constructor, so each one serializes to an empty element with no attributes or children.
    /// </summary>
    public class CrystalXML {
        public CrystalXML() {
        }
    }

    public class PalmTreeXML {
        public PalmTreeXML() {
        }
    }

    public class ScrubBrownXML {
        public ScrubBrownXML() {
        }
    }

    public class ScrubGreenXML {
        public ScrubGreenXML() {
        }
    }

    public class ScrubPurpleXML {
        public ScrubPurpleXML() {
        }
    }

    public class WaterRock1XML {
        public WaterRock1XML() {
        }
    }

    public class WaterRock2XML {
        public WaterRock2XML() {
        }
    }

    public class WaterRock3XML {
        public WaterRock3XML() {
        }
    }

    public class FloatingTileShadowXML {
        public FloatingTileShadowXML() {
        }
    }

    public class RootsXML {
        public RootsXML() {
        }
    }

    public class ShellXML {
        public ShellXML() {
        }
    }

    public class Shell2XML {
        public Shell2XML() {
        }
    }

    public class Shell3XML {
        public Shell3XML() {
        }
    }

    public class VolcanicTreeXML {
        public VolcanicTreeXML() {
        }
    }

    public class StarfishXML {
        public StarfishXML() {
        }
    }

    public class VolcanXML {
        public VolcanXML() {
        }
    }

    public class Volcan2XML {
        public Volcan2XML() {
        }
    }

    public class DangerLavaXML {
        public DangerLavaXML() {
        }
    }

    public class HouseXML {
        public HouseXML() {
        }
    }

    public class ProjectileStopperXML {
        public ProjectileStopperXML() {
        }
    }

    public class CoinXML {
        public CoinXML() {
        }
    }

    public class AquaticCoinXML {
        public AquaticCoinXML() {
        }
    }

    public class BoatBlockerXML {
        public BoatBlockerXML() {
        }
    }

    public class HandleXML {
        public HandleXML() {
        }
    }

    public class DroppedCannonBallXML {

        public DroppedCannonBallXML() {
        }
    }

    public class RopeXML {
        public RopeXML() {
        }
    }
}
