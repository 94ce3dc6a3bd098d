using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sea of "LevelScene": the prefabs the loader reads for docks, the boat, boat blockers, aquatic
/// coins, the carnivorous plant and the bombardment zone and point, with their clips; and the scene's
/// embark button and pool of bombardment markers.
/// </summary>
public static partial class Scenes
{
    /// <summary>What stops the boat besides land: the boat blockers.</summary>
    const int BoatObstaclesLayer = 14;

    /// <summary>The warning marker of one falling bomb, pooled as "bombardmentDanger".</summary>
    static GameObject s_bombardmentMarker;

    static partial void RegisterSea()
    {
        GameObject dockGO = Prefab<Dock>("InGameObjects/Map/Dock");
        Dock dock = dockGO.GetComponent<Dock>();
        Pressable(dock, "Dock", 1.5f, 1f);
        // Wide enough to hold the boat that land keeps at a distance.
        dock.ActivationRange = Range(dockGO, Build.ObjectsLayer, 2f);
        dock.ActivationRange.transform.localPosition = new Vector3(0, 0.4f, 0);
        GameObject dockTile = Build.Obj("DockTile", dockGO.transform);
        dockTile.layer = Build.TilesLayer;
        dockTile.AddComponent<PolygonCollider2D>().points = TileDiamond;
        dock.dockTile = dockTile.AddComponent<Tile>();
        dock.boatOnDestroyedPos = Build.Obj("BoatOnDestroyedPos", dockGO.transform).transform;

        // The boat waits at its dock until the player boards; its probes ring the hull.
        GameObject boatGO = Prefab<Boat>("InGameObjects/Map/Boat");
        Boat boat = boatGO.GetComponent<Boat>();
        Build.Anim(boatGO, "Boat");
        Pressable(boat, "Boat", 2f, 1.5f);
        boat.boatState = LevelManager.BoatState.PILOTO_AUTO;
        boat.boatSpeed = 3;
        boat.obstacleMask = (1 << Build.TilesLayer) | (1 << BoatObstaclesLayer);
        boat.objectMask = 1 << Build.ObjectsLayer;
        // The seat, whose sorting the rider takes (PlayerSorting).
        boat.playerPosOnBoat = Sprite(Build.Obj("JugadorPosicion", boat.pivote.transform, 0, 0.3f), "BoatSeat").transform;
        boat.cameraPointOnBoat = Build.Obj("CameraPointOnBoat", boatGO.transform);
        boat.boatCollider = boatGO.AddComponent<PolygonCollider2D>();
        boat.boatCollider.points = new[] { new Vector2(0, -0.4f), new Vector2(0.8f, 0), new Vector2(0, 0.4f), new Vector2(-0.8f, 0) };
        boat.collidersPositions = new List<Transform>();
        (string name, float x, float y)[] probes = { ("FrontRight", 0.5f, 0.25f), ("FrontLeft", -0.5f, 0.25f), ("BackRight", 0.5f, -0.25f), ("BackLeft", -0.5f, -0.25f),
            ("Center", 0, 0), ("StarBoard", 0.7f, 0), ("Port", -0.7f, 0), ("FrontCenter", 0, 0.4f), ("CenterFront", 0, 0.2f), ("CenterBack", 0, -0.2f) };
        foreach (var probe in probes) boat.collidersPositions.Add(Build.Obj(probe.name, boatGO.transform, probe.x, probe.y).transform);
        boat.fxBoatDelante = Fx(boatGO, "FxBoatDelante");
        boat.fxBoatBorde = Fx(boatGO, "FxBoatBorde");
        boat.fxOleaje = Fx(boatGO, "FxOleaje");
        boat.damageParticles1 = Fx(boatGO, "DamageParticles1");
        boat.damageParticles2 = Fx(boatGO, "DamageParticles2");
        boat.deadParticles = Fx(boatGO, "DeadParticles");
        Animator.AddClip("Boat/BarcoMorir", (2f, "boatDestroyed"));
        Animator.AddClip("Player/MorirBarco");
        Animator.AddClip("Player/RevivirDeBarco");

        GameObject blocker = Prefab<BoatBlocker>("InGameObjects/Map/BoatBlocker");
        Build.Box(Build.Obj("Blocker", blocker.transform), BoatObstaclesLayer, 1, 1);

        GameObject coinGO = Prefab<AquaticCoin>("InGameObjects/Pickable/AquaticCoin");
        AquaticCoin coin = coinGO.GetComponent<AquaticCoin>();
        Build.Anim(coinGO, "AquaticCoin");
        coin.activationRangeGO = Range(coinGO, Build.ObjectsLayer, 0.6f);
        coin.pivoteTransform = Sprite(Build.Obj("Pivote", coinGO.transform), "AquaticCoin").transform;
        Animator.AddClip("AquaticCoin/PickUpCoin", (0.5f, "animPickUpEnded"));

        // The bite's pain sound is an Invoke of the plant's, not an event of its clip.
        GameObject plantGO = Prefab<CarnivorousPlant>("InGameObjects/Interactuables/CarnivorousPlant");
        CarnivorousPlant plant = plantGO.GetComponent<CarnivorousPlant>();
        Build.Anim(plantGO, "CarnivorousPlant");
        Pressable(plant, "CarnivorousPlant", 1.5f, 2f);
        plant.ActivationRange = Range(plantGO, Build.ObjectsLayer, 1.2f);
        plant.basePosition = Build.Obj("Base", plantGO.transform).transform;
        plant.zzzGO = Sprite(Build.Obj("Zzz", plantGO.transform, 0.5f, 1.5f, false), "Zzz").gameObject;
        Animator.AddClip("CarnivorousPlant/PlayerEntered");
        Animator.AddClip("CarnivorousPlant/Sleeping");

        s_bombardmentMarker = Engine.NewPrefab("BombardmentDangerZone");
        BombardmentDangerZone danger = s_bombardmentMarker.AddComponent<BombardmentDangerZone>();
        danger._animator = Build.Anim(s_bombardmentMarker, "BombardmentDangerZone");
        danger._activationRange = Range(s_bombardmentMarker, Build.ObjectsLayer, 0.6f);
        danger.dianaSpriteRenderer = Sprite(Build.Obj("Diana", s_bombardmentMarker.transform), "Diana");
        danger.bombGO = Sprite(Build.Obj("Bomb", s_bombardmentMarker.transform, 0, 3), "Bomb").gameObject;
        danger.fxExplosion = Fx(s_bombardmentMarker, "FxExplosion");
        Animator.AddClip("BombardmentDangerZone/Idle");
        Animator.AddClip("BombardmentDangerZone/ExplodeInWater", (0.1f, "explodeAnimStart"), (0.8f, "explodeAnimEnd"));

        // The zone's box is sized by the map (activationRangeTransform).
        GameObject zoneGO = Prefab<BombardmentZone>("InGameObjects/Map/BombardmentZone/BombardmentZone");
        BombardmentZone zone = zoneGO.GetComponent<BombardmentZone>();
        zone.dangerZonePrefab = s_bombardmentMarker;
        zone.activationRangeGO = Build.Obj("ActivationRange", zoneGO.transform);
        Build.Box(zone.activationRangeGO, Build.ObjectsLayer, 1, 1);
        Prefab<BombardmentPoint>("InGameObjects/Map/BombardmentZone/BombardmentPoint").GetComponent<BombardmentPoint>().dangerZonePrefab = s_bombardmentMarker;
    }

    static partial void BuildSea(Camera cam, HUDManager hud)
    {
        GameObject embark = Sprite(Build.Obj("EmbarkButton", cam.transform), "EmbarkButton").gameObject;
        embark.AddComponent<EmbarkButton>();
        Build.Box(embark, Build.ButtonsLayer, 1.5f, 1.5f);
        Snap(embark, BorderSnap.Side.right, BorderSnap.Height.bottom, 2f, 4f);

        // Its own object, left with the scene: the next level's pool of that name takes its place (ObjectPool.Awake).
        ObjectPool pool = Build.Obj("ObjectPools").AddComponent<ObjectPool>();
        pool._poolName = "bombardmentDanger";
        pool._prefab = s_bombardmentMarker;
        pool._objectCount = 6;
    }

    /// <summary>The highlight and the tap target of an interactuable: Pivote, HighlightHalo, PressablePart.</summary>
    static void Pressable(InteractuableObject obj, string sprite, float w, float h)
    {
        obj.pivote = Sprite(Build.Obj("Pivote", obj.transform), sprite).gameObject;
        obj.highlightHalo = Sprite(Build.Obj("HighlightHalo", obj.transform, 0, 0, false), "Halo").gameObject;
        obj.pressablePart = Build.Obj("PressablePart", obj.transform, 0, 0.4f, false);
        Build.Box(obj.pressablePart, Build.InteractuableLayer, w, h);
    }

    static ParticleSystem Fx(GameObject parent, string name)
    {
        return Build.Obj(name, parent.transform).AddComponent<ParticleSystem>();
    }
}
