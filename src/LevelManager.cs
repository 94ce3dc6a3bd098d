using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a level: loads its map, places the player, keeps the player's state, the keys, coins and
/// catapult parts gathered, the camera cinematics, and the win.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken LevelManager is the one reached through Instance.
    /// </summary>
    static private LevelManager s_levelManager = null;

    public static LevelManager Instance
    {
        get { return s_levelManager; }
    }

    public enum PlayerState { ON_LAND, ON_SEA, PAUSE, CINEMATIC, TAKING_DAMAGE, DYING, ATTACKING, EMBARKING, DISEMBARKING }

    public enum BoatState { CONDUCIENDO, PILOTO_AUTO, BOAT_DAMAGE, BOAT_DESTOYED }

    public delegate void GemExplosionDelegate();
    public static event GemExplosionDelegate GemExplosion;

    public delegate void CameraCinematicCallback();

    public LevelLoader levelLoader;
    public GameObject pauseMenuGO;
    [Tooltip("Seconds the camera takes to travel each way in a cinematic")]
    public float cameraTravelSeconds = 1f;

    [HideInInspector]
    public PlayerState playerState = PlayerState.PAUSE;
    [HideInInspector]
    public bool playingQTE = false;
    [HideInInspector]
    public bool gameStarted = false;
    [HideInInspector]
    public GameObject LastSpawnPointGO;

    /// <summary>
    /// May hold the same key type more than once.
    /// </summary>
    List<Door.KeysType> keys = new List<Door.KeysType>();
    List<CannonEvent.CannonMaterials> cannonMaterials = new List<CannonEvent.CannonMaterials>();
    int coins = 0;
    int deaths = 0;
    bool collectibleWasFound = false;

    void Awake()
    {
        s_levelManager = this;
    }

    void Start()
    {
        // Cleared before loading, so the wait below is for this map rather than for a flag left
        // true by an earlier level.
        LevelLoader.levelIsLoaded = false;
        levelLoader.InstantiateMap(GameManager.Instance.currentLevelSO.levelToLoad);
        StartCoroutine(StartLevelWhenLoaded());
    }

    IEnumerator StartLevelWhenLoaded()
    {
        // Checks once a frame.
        while (!LevelLoader.levelIsLoaded)
        {
            yield return null;
        }
        // The map needs an object with the initial spawn tag and a Tile component, or the respawn
        // throws.
        LastSpawnPointGO = GameObject.FindGameObjectWithTag(TagManager.TagInitialSpawnPoint);
        // The player is placed before input is turned on, so the player is never controllable at a
        // stale position.
        RespawnAtLastSpawnPoint();
        InputManager.Instance.ActivateInput();
        gameStarted = true;
        playerState = PlayerState.ON_LAND;
        PlayLevelMusic();
        CurtainsManager.Instance.OpenCurtainsWithScene();
        AnalyticsManager.SendLevel("entra");
    }

    void RespawnAtLastSpawnPoint()
    {
        Vector3 respawnPosition = LastSpawnPointGO.transform.position;
        // Raised by half a tile's thickness so the player stands on the tile, not inside it.
        respawnPosition.y += Geometry.TileThickness / 2;
        PlayerMovement.Instance.Respawn(respawnPosition, LastSpawnPointGO.GetComponent<Tile>().floor);
    }

    /// <summary>
    /// After a death.
    /// </summary>
    public void movePlayerToLastSpawnPoint()
    {
        // The count is sent with the analytics when the level is won.
        deaths++;
        RespawnAtLastSpawnPoint();
    }

    public void reactivateAllBreakableTiles()
    {
        foreach (TileBreakable tile in TileBreakable.AllTiles)
        {
            tile.reactivateTile();
        }
    }

    public void PlayLevelMusic()
    {
        if (MusicManager.Instance)
        {
            MusicManager.Instance.PlayMusic(GameManager.Instance.currentLevelSO.sea.ToString(), 0f);
        }
    }

    public static void TriggerGemExplosionEvent()
    {
        // The event is null while it has no subscribers.
        if (GemExplosion != null)
        {
            GemExplosion();
        }
    }

    public void addCoin(int amount)
    {
        coins += amount;
    }

    public void collectibleFound()
    {
        collectibleWasFound = true;
    }

    /// <summary>
    /// The analytics go first, so they report whether the gem was already won.
    /// </summary>
    public void PlayerWon()
    {
        // The time is cut to whole seconds: 93.8 becomes 93.
        AnalyticsManager.SendLevelCompleted(deaths, (int)Time.timeSinceLevelLoad);
        LevelSO level = GameManager.Instance.currentLevelSO;
        GameManager.Instance.UnlockThisGem(level.gemForThisLevel);
        // The collectible is unlocked only if it was found during this run.
        if (collectibleWasFound)
        {
            GameManager.Instance.UnlockThisCollectible(level.collectibleForThisLevel);
        }
        // Passed on so the coins can be added once back on the menu.
        GameManager.Instance.coinsGatheredFromFinishedLevel = coins;
        CurtainsManager.Instance.ActivateCurtainsWithSceneAndDo(GameManager.Instance.loadMenuSceneFromFinishedLevel);
    }

    public void pickupKey(Door.KeysType keyType)
    {
        keys.Add(keyType);
        HUDManager.Instance.getEmptyKeySpriteRenderer().enabled = true;
    }

    /// <summary>
    /// All means the three keys.
    /// </summary>
    public bool doesPlayerHasKey(Door.KeysType keyType)
    {
        // All is true only when each of the three kinds is held.
        if (keyType == Door.KeysType.All)
        {
            return keys.Contains(Door.KeysType.Round) && keys.Contains(Door.KeysType.Square) && keys.Contains(Door.KeysType.Triangle);
        }
        return keys.Contains(keyType);
    }

    public void useKey(Door.KeysType keyType)
    {
        // Remove drops only the first match, so a duplicate of a kind stays held.
        if (keyType == Door.KeysType.All)
        {
            keys.Remove(Door.KeysType.Round);
            keys.Remove(Door.KeysType.Square);
            keys.Remove(Door.KeysType.Triangle);
        }
        else
        {
            keys.Remove(keyType);
        }
        // Slots are lit from the first by count: with one key left, only slot 0 shows.
        for (int i = 0; i < HUDManager.Instance.keySlots.Length; i++)
        {
            HUDManager.Instance.keySlots[i].enabled = i < keys.Count;
        }
    }

    public void pickupCannonQTEMaterial(CannonEvent.CannonMaterials material)
    {
        cannonMaterials.Add(material);
    }

    public bool playerHasThisMaterial(CannonEvent.CannonMaterials material)
    {
        return cannonMaterials.Contains(material);
    }

    /// <summary>
    /// A sage round paused from inside a level.
    /// </summary>
    public void pauseQTE()
    {
        // Only the menu is shown; playerState is left as it was.
        pauseMenuGO.SetActive(true);
    }

    public void unPauseQTE()
    {
        pauseMenuGO.SetActive(false);
    }

    /// <summary>
    /// The camera travels to "to", runs the callback, waits there the given seconds and comes back;
    /// the player stands still meanwhile.
    /// </summary>
    public void moveCameraToAndBackAgain(Vector2 from, Vector2 to, CameraCinematicCallback callback, float seconds)
    {
        StartCoroutine(MoveCameraToAndBack(from, to, callback, seconds));
    }

    IEnumerator MoveCameraToAndBack(Vector2 from, Vector2 to, CameraCinematicCallback callback, float seconds)
    {
        // ON_LAND is set at the end whichever state came before.
        playerState = PlayerState.CINEMATIC;
        // Following is off so that CameraFollow does not pull the camera back during the trip.
        CameraFollow.Instance.activeFollow = false;
        yield return StartCoroutine(MoveCamera(from, to));
        if (callback != null)
        {
            callback();
        }
        // The wait comes after the callback, so its effect stays on screen for the given seconds.
        yield return new WaitForSeconds(seconds);
        yield return StartCoroutine(MoveCamera(to, from));
        CameraFollow.Instance.activeFollow = true;
        playerState = PlayerState.ON_LAND;
    }

    IEnumerator MoveCamera(Vector2 from, Vector2 to)
    {
        Transform cameraTransform = Camera.main.transform;
        float progress = 0;
        while (progress < 1)
        {
            // Clamped to 1 so the last frame ends exactly on "to". With cameraTravelSeconds = 1,
            // each trip lasts about one second.
            progress = Mathf.Min(1, progress + Time.deltaTime / cameraTravelSeconds);
            Vector3 position = Vector3.Lerp(from, to, EffectSteps.SmoothStep(progress));
            // Keeps the camera's own depth, which the 2D lerp would set to zero.
            position.z = cameraTransform.position.z;
            cameraTransform.position = position;
            yield return null;
        }
    }

    /// <summary>
    /// On land at the boat's dock the player boards; at sea beside a dock the player goes ashore.
    /// Called again while airborne or already moving, it does nothing.
    /// </summary>
    public void EmbarkButtonPressed()
    {
        Boat boat = Boat.Instance;
        if (boat == null)
        {
            return;
        }
        // Boarding needs the boat moored at its active reference dock.
        if (playerState == PlayerState.ON_LAND && boat.dockReference != null && boat.dockReference.isBoatOnThisDock && boat.dockReference.IsActive)
        {
            StartCoroutine(Embark(boat));
        }
        else if (playerState == PlayerState.ON_SEA)
        {
            // Only the first Dock the boat is in is used.
            foreach (InGameObject objectEntered in boat.ObjectsEntered)
            {
                if (objectEntered is Dock)
                {
                    StartCoroutine(Disembark(boat, (Dock)objectEntered));
                    break;
                }
            }
        }
    }

    IEnumerator Embark(Boat boat)
    {
        // The state leaves ON_LAND first, so a second press during the jump matches neither
        // branch.
        playerState = PlayerState.EMBARKING;
        PlayerMovement player = PlayerMovement.Instance;
        // The player leaves the zones of land objects before going aboard.
        player.exitAllCurrentObjectsZone();
        yield return StartCoroutine(JumpPlayerTo(player, boat.playerPosOnBoat.position, player.embarkingSpeed));
        // Parented only after landing so the player then moves with the boat; the zero local
        // position removes the last 0.01 of the jump.
        player.transform.parent = boat.playerPosOnBoat;
        player.transform.localPosition = Vector3.zero;
        CameraFollow.Instance.changeTarget(boat.cameraPointOnBoat);
        CameraFollow.Instance.GetComponent<ZoomCameraEffect>().zoomOutCamera();
        boat.dockReference.isBoatOnThisDock = false;
        boat.boatState = BoatState.CONDUCIENDO;
        boat.separateBoatFromDock();
        playerState = PlayerState.ON_SEA;
    }

    IEnumerator Disembark(Boat boat, Dock dock)
    {
        // The state leaves ON_SEA first, so a second press during the jump matches neither branch.
        playerState = PlayerState.DISEMBARKING;
        PlayerMovement player = PlayerMovement.Instance;
        // Unparented first so the jump runs in world space rather than being carried by the boat.
        player.transform.parent = null;
        player.resetPlayerScale();
        Vector3 landing = dock.dockTile.transform.position;
        landing.y += Geometry.TileThickness / 2;
        yield return StartCoroutine(JumpPlayerTo(player, landing, player.disembarkingSpeed));
        // The dock becomes the boat's reference and is marked occupied, so the next boarding there
        // passes the check in EmbarkButtonPressed.
        dock.isBoatOnThisDock = true;
        boat.dockReference = dock;
        boat.MakeBoatFaceOppositeDirection(boat.getBoatAnimDirection());
        boat.boatState = BoatState.PILOTO_AUTO;
        // The boat leaves what it was in (the dock too), so the player can enter it on foot.
        foreach (InGameObject objectEntered in boat.ObjectsEntered)
        {
            objectEntered.OnPlayerExit();
        }
        // Cleared only after every object has been told of the exit.
        boat.ObjectsEntered.Clear();
        CameraFollow.Instance.changeTarget(player.gameObject);
        CameraFollow.Instance.GetComponent<ZoomCameraEffect>().zoomInCamera();
        player.Respawn(landing, dock.dockTile.floor);
    }

    IEnumerator JumpPlayerTo(PlayerMovement player, Vector3 target, float speed)
    {
        player.MakePlayerStartJumpAnim();
        // Half the distance at the start; the falling animation begins once less than that
        // remains.
        float halfWay = Vector3.Distance(player.transform.position, target) / 2;
        bool falling = false;
        // A speed of zero never arrives, and the coroutine never ends.
        while (Vector3.Distance(player.transform.position, target) > 0.01f)
        {
            player.transform.position = Vector3.MoveTowards(player.transform.position, target, speed * Time.deltaTime);
            if (!falling && Vector3.Distance(player.transform.position, target) < halfWay)
            {
                falling = true;
                player.MakePlayerStartFallingAnim();
            }
            yield return null;
        }
        player.MakePlayerStartLandAnim();
    }
}
