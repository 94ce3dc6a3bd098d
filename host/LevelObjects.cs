using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's objects (boxes, barrels and vases, walls, coins and the collectible, keys and doors,
/// switches and barriers, cannons, mines, the spiked ball, the chest and its crystals) as prefabs
/// under the paths LevelLoader reads, their clips, and the scene's object pools.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterLevelObjects()
    {
        // A box's passable zone sits three floors up, a barrel's and a vase's two.
        Breakable<Box>("Box", 3, out Tile boxZone).passableZoneTile = boxZone;
        Breakable<Barrel>("Barrel", 2, out Tile barrelZone).passableZoneTile = barrelZone;
        Breakable<Vase>("Vase", 2, out Tile vaseZone).passableZoneTile = vaseZone;
        BreakableWall wall = Interactuable<BreakableWall>("Interactuables/BreakableWall", "Wall");
        // The wall blocks movement through a 1.2 by 0.4 box on the non-passable layer.
        wall.NonPassable = Blocker(wall.gameObject, 1.2f, 0.4f);

        GameObject coin = Prefab<Coin>("InGameObjects/Pickable/Coin");
        Build.Anim(coin, "Coin");
        // The coin's sprite hangs on a pivote half a unit up, and that pivote is what the Coin
        // script is given.
        coin.GetComponent<Coin>().pivoteTransform = Sprite(Build.Obj("Pivote", coin.transform, 0, 0.5f), "Coin").transform;
        coin.GetComponent<Coin>().activationRangeGO = Range(coin, Build.ObjectsLayer, 0.4f);
        // Coins, collectibles and keys are built as not moveable; the cannonball and the spiked
        // ball are built as moveable.
        Sorted(coin, false);

        GameObject collectibleGO = Prefab<Collectible>("InGameObjects/Pickable/Collectible");
        Collectible collectible = collectibleGO.GetComponent<Collectible>();
        Build.Anim(collectibleGO, "Collectible");
        collectible.pivoteTransform = Build.Obj("Pivote", collectibleGO.transform, 0, 0.6f).transform;
        collectible.collectibleSprite = Build.Obj("Sprite", collectible.pivoteTransform).AddComponent<SpriteRenderer>();
        Sprite(Build.Obj("Shine", collectible.pivoteTransform), "Shine").gameObject.AddComponent<Rotate2D>().RotationSpeed = 90;
        collectible.activationRangeGO = Range(collectibleGO, Build.ObjectsLayer, 0.5f);
        Sorted(collectibleGO, false);

        GameObject keyGO = Prefab<Key>("InGameObjects/Key");
        Key key = keyGO.GetComponent<Key>();
        Build.Anim(keyGO, "Key");
        key.keySpriteRenderer = Sprite(Build.Obj("Sprite", keyGO.transform, 0, 0.6f), "KeySquare");
        // The renderer starts on KeySquare; the three sprites are the choices the Key script can
        // switch between.
        key.roundKeySprite = Build.Blank("KeyRound");
        key.squareKeySprite = Build.Blank("KeySquare");
        key.triangleKeySprite = Build.Blank("KeyTriangle");
        // The sparkle starts 0.4 to the side of the key's sprite and orbits it about the Z axis.
        RotateAround sparkle = Sprite(Build.Obj("Sparkle", keyGO.transform, 0.4f, 0.6f), "Sparkle").gameObject.AddComponent<RotateAround>();
        sparkle.rotateAroundThis = key.keySpriteRenderer.transform;
        sparkle.rotateAroundThisAxis = RotateAround.Axis.ZAxis;
        sparkle.m_rotationSpeed = 3;
        // The key's range is only found as its "ActivationRange" child; no field holds it.
        Range(keyGO, Build.ObjectsLayer, 0.5f);
        Sorted(keyGO, false);

        // The designer's door takes the square key (Door.OnEnable picks its lock as it is cloned).
        Door door = Interactuable<Door>("Interactuables/Door", "Door");
        door.neededKey = Door.KeysType.Square;
        door.NonPassable = Blocker(door.gameObject, 1.2f, 0.4f);
        // The door sprite object and the pivote are the same object.
        door.DoorSpriteGO = door.pivote;
        // Each lock and its halo start inactive at the same spot, 0.8 above the door.
        door.CerrojoCirculoSimboloMas = Lock(door, "CerrojoCirculoSimboloMas", out door.haloCirculo);
        door.CerrojoTriangularSimboloMenos = Lock(door, "CerrojoTriangularSimboloMenos", out door.haloTriangular);
        door.CerrojoCuadradoSimboloMenor = Lock(door, "CerrojoCuadradoSimboloMenor", out door.haloCuadrado);
        door.CerrojoTresLlaves = Lock(door, "CerrojoTresLlaves", out door.haloTresLlaves);

        // The switch's activation range is 0.8 instead of the usual 1.3, and it gets no blocker.
        Interactuable<Switch>("Interactuables/Switch", "Switch", 0.8f);
        Barrier barrier = Interactuable<Barrier>("Interactuables/Barrier", "Barrier");
        barrier.NonPassable = Blocker(barrier.gameObject, 1.2f, 0.4f);
        barrier.CameraPointToCinematic = Build.Obj("CameraPointToCinematic", barrier.transform, 0, 1).transform;
        // The same Animator that Interactuable added.
        barrier.barrierAnimator = barrier.GetComponent<Animator>();

        Hazards();
        ChestAndCrystals();

        // Every break clip plays its sound at 0.3 s and spawns the contents at 0.6 s.
        foreach (string clip in new[] { "Box/DestroyBox", "Barrel/DestroyBarrel", "Vase/DestroyVase" })
        {
            Animator.AddClip(clip, (0.3f, "animSoundBreak"), (0.6f, "animSpawnContent"));
        }
        Animator.AddClip("Coin/PickUpCoin", (0.5f, "animPickUpEnded"));
        Animator.AddClip("Collectible/PickUpCollectible", (1f, "animPickUpEnded"));
        Animator.AddClip("Key/PlayerEntered", (3f, "destroyKey"));
        Animator.AddClip("Door/Open", (1f, "openDoorAnimEnded"));
        // This clip fires no events.
        Animator.AddClip("Mine/PlayerEntered");
        Animator.AddClip("Mine/Explode", (0.5f, "ExplosionEnded"));
        // Relies on the pad directions running contiguously from N to NO. Each gets a clip such as
        // "Cannon/CannonFireN".
        for (InputManager.DireccionesPad facing = InputManager.DireccionesPad.N; facing <= InputManager.DireccionesPad.NO; facing++)
        {
            Animator.AddClip("Cannon/CannonFire" + facing, (0.3f, "FireProjectile"));
        }
        // The events run in time order, and openChestAnimEnded at 3 s closes the opening.
        Animator.AddClip("Chest/Open", (0.2f, "beginOpenChestAnim"), (1f, "bringGemToFront"), (1.1f, "sendLidToBack"),
            (1.5f, "explosionExpanding"), (3f, "openChestAnimEnded"));
    }

    /// <summary>The pools the boxes' coins and the cannons' balls come from (ObjectPool keeps the first
    /// one's object, and so both, across scene loads).</summary>
    static partial void BuildLevelObjects(Camera cam, HUDManager hud)
    {
        // Both pools load their prefabs by path. RegisterLevelObjects therefore has to have
        // registered Coin and CannonBall before a level is built.
        GameObject pools = Build.Obj("ObjectPools");
        Pool(pools, "coins", "InGameObjects/Pickable/Coin", 10);
        Pool(pools, "cannonballs", "InGameObjects/Projectiles/CannonBall", 4);
    }

    static void Pool(GameObject go, string name, string prefab, int count)
    {
        // Each call adds another ObjectPool to the same object, one per pool name.
        ObjectPool pool = go.AddComponent<ObjectPool>();
        pool._poolName = name;
        pool._prefab = (GameObject)Resources.Load(prefab, typeof(GameObject));
        pool._objectCount = count;
    }

    /// <summary>An interactuable under InGameObjects/: its sprite (the pivote it pulses), a glowing
    /// halo, the part a tap finds (on while the player is near) and the range the player enters.</summary>
    static T Interactuable<T>(string path, string sprite, float range = 1.3f) where T : InteractuableObject
    {
        // Every interactuable lives under "InGameObjects/", and its controller is named after the
        // type, such as "Door".
        GameObject go = Prefab<T>("InGameObjects/" + path);
        T script = go.GetComponent<T>();
        Build.Anim(go, typeof(T).Name);
        script.pivote = Sprite(Build.Obj("Pivote", go.transform), sprite).gameObject;
        // The halo starts hidden and glows no lower than 0.4 alpha.
        script.highlightHalo = Sprite(Build.Obj("HighlightHalo", go.transform, 0, 0, false), "Halo").gameObject;
        script.highlightHalo.AddComponent<AlphaGlow>().MinAlpha = 0.4f;
        // The pressable part starts inactive. Its box is on the interactuable layer, which
        // InputManager's mascaraInteractuable is built to match.
        script.pressablePart = Build.Obj("PressablePart", go.transform, 0, 0.5f, false);
        Build.Box(script.pressablePart, Build.InteractuableLayer, 1.2f, 1.2f);
        script.ActivationRange = Range(go, Build.ObjectsLayer, range);
        go.AddComponent<ObjectSorting>();
        return script;
    }

    /// <summary>A box, barrel or vase: a tile floorOffset floors up over it (its passableZoneTile)
    /// keeps the player off it until it breaks.</summary>
    static T Breakable<T>(string name, int floorOffset, out Tile passableZone) where T : InteractuableObject
    {
        T script = Interactuable<T>("Interactuables/" + name, name, 1.5f);
        // For example, a box with floorOffset 3 gets its zone 3 × FloorHeight above its origin.
        GameObject zone = Build.Obj("PassableZone", script.transform, 0, floorOffset * Geometry.FloorHeight);
        // On the tiles layer, so tile masks such as the player's tilesMask see it as a tile.
        Build.Box(zone, Build.TilesLayer, 0.8f, 0.6f);
        passableZone = zone.AddComponent<Tile>();
        return script;
    }

    static GameObject Blocker(GameObject parent, float width, float height)
    {
        GameObject block = Build.Obj("NonPassable", parent.transform);
        Build.Box(block, Build.NonPassableLayer, width, height);
        block.AddComponent<NonPassable>();
        return block;
    }

    static GameObject Lock(Door door, string name, out GameObject halo)
    {
        halo = Sprite(Build.Obj("Halo" + name, door.transform, 0, 0.8f, false), "LockHalo").gameObject;
        halo.AddComponent<AlphaGlow>().MinAlpha = 0.4f;
        return Sprite(Build.Obj(name, door.transform, 0, 0.8f, false), name).gameObject;
    }

    /// <summary>Sorted by its floor, with a shadow on the tiles under it.</summary>
    static void Sorted(GameObject go, bool moveable)
    {
        go.AddComponent<ObjectSorting>().moveable = moveable;
        ObjectShadow shadow = Sprite(Build.Obj("Shadow", go.transform), "ObjectShadow").gameObject.AddComponent<ObjectShadow>();
        // The shadow only looks at tiles: 1 << 8 = 256.
        shadow.tilesMask = 1 << Build.TilesLayer;
        shadow.moveable = moveable;
    }

    static void Hazards()
    {
        GameObject group = Prefab<CannonGroup>("InGameObjects/Cannons/CannonGroup");
        // Starts with an empty cannon list and an empty "Cannons" child.
        group.GetComponent<CannonGroup>().cannonList = new List<Cannon>();
        group.GetComponent<CannonGroup>().activationRangeTransform = Range(group, Build.ObjectsLayer, 1f).transform;
        Build.Obj("Cannons", group.transform);

        GameObject cannonGO = Prefab<Cannon>("InGameObjects/Cannons/Cannon");
        Cannon cannon = cannonGO.GetComponent<Cannon>();
        Build.Anim(cannonGO, "Cannon");
        GameObject pivote = Sprite(Build.Obj("Pivote", cannonGO.transform), "Cannon").gameObject;
        // The spawn point is found only by its name; no field holds it.
        Build.Obj("SpawnPoint", pivote.transform, 0, 0.3f);
        cannon._explosionFX = Build.Obj("ExplosionFX", pivote.transform, 0, 0.3f).AddComponent<ParticleSystem>();
        cannon.fireIntervals = new List<Cannon.CannonFireInterval> { new Cannon.CannonFireInterval(6f, 1.2f) };
        cannonGO.AddComponent<ObjectSorting>();

        // The ball hurts the player who stands in its range; its tagged collider is what a stopper finds.
        GameObject ball = Prefab<Projectile>("InGameObjects/Projectiles/CannonBall");
        Sprite(Build.Obj("Sprite", ball.transform, 0, 0.3f), "CannonBall");
        Range(ball, Build.ObjectsLayer, 0.3f);
        GameObject hit = Build.Obj("Hit", ball.transform);
        hit.tag = TagManager.TagProjectile;
        hit.AddComponent<CircleCollider2D>().radius = 0.3f;
        Sorted(ball, true);
        // The stopper's collider keeps the default layer and is 0.6 wide by 1.2 tall.
        Prefab<ProjectileStopper>("InGameObjects/Projectiles/ProjectileStopper").AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);

        GameObject mine = Prefab<Mine>("InGameObjects/Mine");
        Build.Anim(mine, "Mine");
        Sprite(Build.Obj("Sprite", mine.transform), "Mine");
        Range(mine, Build.ObjectsLayer, 0.5f);
        mine.AddComponent<ObjectSorting>();

        GameObject spikedGO = Prefab<MovingSpikedBall>("InGameObjects/MovingSpikedBall");
        MovingSpikedBall spiked = spikedGO.GetComponent<MovingSpikedBall>();
        Build.Anim(spikedGO, "MovingSpikedBall");
        Sprite(Build.Obj("Sprite", spikedGO.transform, 0, 0.8f), "SpikedBall").gameObject.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 180);
        // The hit particles start inactive.
        spiked.hitParticles = Build.Obj("HitParticles", spikedGO.transform, 0, 0.8f, false);
        spiked.hitParticles.AddComponent<ParticleSystem>();
        Range(spikedGO, Build.ObjectsLayer, 0.4f);
        Sorted(spikedGO, true);
    }

    static void ChestAndCrystals()
    {
        Chest chest = Interactuable<Chest>("Map/Chest", "Chest", 1f);
        // The lid sits under the pivote, so it moves with whatever moves the pivote.
        chest.tapaSpriteRenderer = Sprite(Build.Obj("Tapa", chest.pivote.transform, 0, 0.5f), "ChestLid");
        chest.gemSpriteRenderer = Sprite(Build.Obj("Gem", chest.transform, 0, 0.6f), "Gem");
        chest.gemaSuma = Build.Blank("GemPlus");
        chest.gemaRestar = Build.Blank("GemMinus");
        chest.gemaMenorQue = Build.Blank("GemLessThan");
        GameObject fx = Build.Obj("FXPreparaExplosion", chest.transform, 0, 0.6f);
        chest.FXPreparaExplosionParticles = fx.AddComponent<ParticleSystem>();
        // The explosion effect draws at sorting order 10.
        fx.AddComponent<Renderer>().sortingOrder = 10;

        GameObject crystal = Prefab<Crystal>("InGameObjects/Crystal");
        crystal.GetComponent<Crystal>().animator = Build.Anim(crystal, "Crystal");
        Sprite(Build.Obj("Sprite", crystal.transform, 0, 0.5f), "Crystal");
        crystal.AddComponent<ObjectSorting>();
    }
}
