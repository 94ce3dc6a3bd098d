using UnityEngine;

/// <summary>
/// The quick-time events of "LevelScene": the crank, the stones and the catapult with the rope, handle
/// and ball it is mended with, as prefabs under the paths LevelLoader reads, with their clips; and the
/// quick-time event manager with its three screens (crank, slingshot, catapult), which it shows in
/// front of the camera.
/// </summary>
public static partial class Scenes
{
    // A screen's own layers: what a finger grabs (the crank's wheel, the slinger, the catapult's parts)
    // and where a part is dropped.
    const int QteGrabLayer = 16, QteDropLayer = 17;

    static partial void RegisterQuickTimeEvents()
    {
        Interactuable<Manivela>("Interactuables/Manivela", "Manivela", 0.7f);
        Interactuable<Stones>("Interactuables/ThrowStones", "Stones", 0.7f);

        // The broken catapult: each part shows once it is fitted on the catapult's screen; the ball
        // flies from the spawn point.
        UsableCannon cannon = Interactuable<UsableCannon>("Interactuables/UsableCannon", "Catapult", 0.7f);
        cannon.gameObject.tag = TagManager.usableCannon;
        cannon.spawnPoint = Build.Obj("SpawnPoint", cannon.transform, 0, 1).transform;
        cannon.rope = Sprite(Build.Obj("Rope", cannon.pivote.transform, 0, 0.5f, false), "CatapultRope").gameObject;
        cannon.handle = Sprite(Build.Obj("Handle", cannon.pivote.transform, 0.3f, 0.3f, false), "CatapultHandle").gameObject;
        cannon.cannonBall = Sprite(Build.Obj("CannonBall", cannon.transform, 0, 1, false), "CannonBall").gameObject;
        for (InputManager.DireccionesPad facing = InputManager.DireccionesPad.N; facing <= InputManager.DireccionesPad.NO; facing++)
        {
            Animator.AddClip("UsableCannon/CatapultFire" + facing, (0.4f, "FireProjectile"));
        }

        Pickable<Rope>("Rope", out GameObject rope).pivote = rope;
        Pickable<Handle>("Handle", out GameObject handle).pivote = handle;
        Pickable<DroppedCannonBall>("DroppedCannonBall", out GameObject ball).pivote = ball;

        Animator.AddClip("CannonEvent/Cheering", (1f, "animCheeringCompleted"));
    }

    static partial void BuildQuickTimeEvents(Camera cam, HUDManager hud)
    {
        QuickTimeEventManager qte = Build.Obj("QuickTimeEvents").AddComponent<QuickTimeEventManager>();
        Transform player = GameObject.FindGameObjectWithTag(TagManager.TagPlayer).transform;
        qte.flechaJugador = Build.Obj("FlechaJugador", player, 0, 1.5f).AddComponent<MeshRenderer>();
        qte.manivelaQTWGO = CrankScreen(qte.transform);
        qte.stonesQTWGO = SlingshotScreen(qte.transform);
        qte.cannonQTWGO = CatapultScreen(qte.transform);
    }

    /// <summary>A catapult part lying on the ground, picked up by walking over it.</summary>
    static T Pickable<T>(string name, out GameObject pivote) where T : InGameObject
    {
        GameObject go = Prefab<T>("InGameObjects/Pickable/" + name);
        pivote = Sprite(Build.Obj("Pivote", go.transform, 0, 0.3f), name).gameObject;
        Range(go, Build.ObjectsLayer, 0.4f);
        Sorted(go, false);
        return go.GetComponent<T>();
    }

    /// <summary>The crank: a finger held on the wheel turns its handle clockwise, pushing the barrier
    /// on the right down against its spring; a held turn a second wins it.</summary>
    static GameObject CrankScreen(Transform qte)
    {
        GameObject screen = Build.Obj("ManivelaQTE", qte, 0, 0, false);
        ManivelaEvent crank = screen.AddComponent<ManivelaEvent>();
        GameObject wheel = Sprite(Build.Obj("Wheel", screen.transform, -2, -0.5f), "CrankWheel").gameObject;
        wheel.layer = QteGrabLayer;
        wheel.AddComponent<CircleCollider2D>().radius = 2;
        crank.manivelaCenter = wheel.transform;
        crank.manivelaTransform = Sprite(Build.Obj("Handle", wheel.transform), "CrankHandle").transform;
        crank.barrierGO = Sprite(Build.Obj("Barrier", screen.transform, 3, 0), "Barrier").gameObject;
        crank.tutorialGO = Sprite(Build.Obj("Tutorial", wheel.transform, 0, 1.4f, false), "Hand").gameObject;
        Build.Anim(crank.tutorialGO, "ManivelaTutorial");
        crank.TextWin = Sprite(Build.Obj("TextWin", screen.transform, 0, 3), "TextWin").gameObject;
        crank.mascaraQuickTimeEvent = 1 << QteGrabLayer;
        crank.mascaraBotones = 1 << Build.ButtonsLayer;
        crank.pushingSpeed = 3;
        crank.returningSpeed = 0.3f;
        Close(screen);
        return screen;
    }

    /// <summary>The slingshot: the slinger, the wall between and the plant stand on columns of blocks
    /// rising from one ground line; the stone is in the slinger's hand and its arrow shows the pull.
    /// The flying stone misses on any collider it meets, the level's behind the screen too (no layer
    /// matrix here): the stones stand where the sea lies behind its flight.</summary>
    static GameObject SlingshotScreen(Transform qte)
    {
        GameObject screen = Build.Obj("StonesQTE", qte, 0, 0, false);
        Build.Anim(screen, "StoneQTEManager");
        StoneQTEManager stones = screen.AddComponent<StoneQTEManager>();
        stones._obstacleParents = new Transform[3];
        for (int i = 0; i < 3; i++) stones._obstacleParents[i] = Build.Obj("Column" + (i + 1), screen.transform, -5 + 5 * i, -0.5f).transform;
        stones._obstaclePrefab = Engine.NewPrefab("Block");
        Sprite(Build.Obj("Sprite", stones._obstaclePrefab.transform), "StoneBlock");
        stones._obstaclePrefab.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.9f);

        GameObject slinger = Sprite(Build.Obj("Slinger", screen.transform, -5, 0), "Slinger").gameObject;
        Build.Box(slinger, QteGrabLayer, 1, 1.2f);
        stones._character = slinger.transform;
        stones._animCharacter = Build.Anim(slinger, "Slinger");
        GameObject plant = Sprite(Build.Obj("Target", screen.transform, 5, 0), "CarnivorousPlant").gameObject;
        plant.tag = "Target";
        plant.AddComponent<CircleCollider2D>().radius = 0.6f;
        stones._target = plant.transform;
        stones._animCarnivorousPlant = Build.Anim(plant, "QTEPlant");
        stones._fxCarnivouousPlant = Fx(plant, "SleepFX");

        GameObject stoneGO = Sprite(Build.Obj("Stone", slinger.transform, 0.4f, 0.3f), "Stone").gameObject;
        stoneGO.AddComponent<CircleCollider2D>().radius = 0.15f;
        stones._stone = stoneGO.AddComponent<StoneQTEProjectile>();
        stones._stone._fx = Fx(screen, "HitFX");
        stones._stone._gravity = 10;
        stones._stone._speedFactor = 10;

        stones._input = screen.AddComponent<StoneQTEInput>();
        stones._input._characterMask = 1 << QteGrabLayer;
        stones._input._animCharacter = stones._animCharacter;

        // The arrow starts at the stone.
        GameObject arrow = Build.Obj("Guide", slinger.transform, 0.4f, 0.3f);
        arrow.AddComponent<LineRenderer>();
        stones._guide = arrow.AddComponent<StoneQTEGuide>();
        stones._guide._armPivot = Build.Obj("Arm", slinger.transform, 0, 0.3f).transform;
        stones._guide._stone = stoneGO.transform;
        stones._guide._lastTrajectoryLine = Build.Obj("LastTrajectory", screen.transform).AddComponent<LineRenderer>();
        stones._guide._textForcePercent = Build.Mesh("ForcePercent", arrow.transform, "");
        Close(screen);
        return screen;
    }

    /// <summary>The catapult: the parts the player owns wait on the left and are dragged onto their
    /// places on the catapult, whose silhouettes mark them.</summary>
    static GameObject CatapultScreen(Transform qte)
    {
        GameObject screen = Build.Obj("CannonQTE", qte, 0, 0, false);
        Build.Anim(screen, "CannonEvent");
        CannonEvent cannon = screen.AddComponent<CannonEvent>();
        screen.AddComponent<CannonQTEInput>().tilesMask = 1 << QteGrabLayer;
        cannon.closeQteButtonScript = Close(screen);
        Sprite(Build.Obj("Catapult", screen.transform, 2.5f, 0), "Catapult");
        cannon.fuseMaterial = CatapultPart(cannon, CannonEvent.CannonMaterials.Rope, 2, out cannon.fuseSiluetaCannonGO, 2, 1.5f);
        cannon.gunpowderMaterial = CatapultPart(cannon, CannonEvent.CannonMaterials.Handle, 0, out cannon.gunpowderSiluetaCannonGO, 4, 0);
        cannon.cannonBallMaterial = CatapultPart(cannon, CannonEvent.CannonMaterials.CannonBall, -2, out cannon.cannonBallSiluetaCannonGO, 2, -1.5f);
        return screen;
    }

    /// <summary>A part at x -5 and the given height, and its drop zone (with its silhouette) at x, y.</summary>
    static CannonQTEMaterial CatapultPart(CannonEvent cannon, CannonEvent.CannonMaterials material, float height, out GameObject silhouette, float x, float y)
    {
        GameObject zone = Build.Obj(material + "Place", cannon.transform, x, y);
        Build.Box(zone, QteDropLayer, 1.2f, 1.2f);
        zone.AddComponent<CannonQTEDropZone>().material = material;
        silhouette = Sprite(Build.Obj("Silhouette", zone.transform), material + "Silhouette").gameObject;

        GameObject go = Build.Obj(material.ToString(), cannon.transform, -5, height);
        Build.Box(go, QteGrabLayer, 1.2f, 1.2f);
        Build.Anim(go, "CannonQTEMaterial");
        CannonQTEMaterial part = go.AddComponent<CannonQTEMaterial>();
        part.cannonEventScript = cannon;
        part.material = material;
        part.operationHolesMask = 1 << QteDropLayer;
        part.pivote = Sprite(Build.Obj("Pivote", go.transform), "Catapult" + material).gameObject;
        part.puntoDeInicio = Build.Obj(material + "Start", cannon.transform, -5, height).transform;
        part.puntoFinal = zone.transform;
        return part;
    }

    static CloseQTEButton Close(GameObject screen)
    {
        GameObject close = Sprite(Build.Obj("Close", screen.transform, 5.5f, 4), "CloseButton").gameObject;
        Build.Box(close, Build.ButtonsLayer, 1, 1);
        return close.AddComponent<CloseQTEButton>();
    }
}
