/*
 * Builds a playable level in the scene from a map description returned by XMLMapDecoder.
 * InstantiateMap loads the sprite atlases, the tile prefabs and the tile collider shapes, creates
 * a root object holding a spawn point and the water, and then starts the StartInstantiation
 * coroutine. That coroutine walks each floor's cells in diamond order to create and place tiles,
 * and then waits for InstantiateObjects, which creates boats first and then each other object
 * through one helper per type. Activators record a target ID, interactuable objects are registered
 * under their own ID, and ConnectInteractuableObjects links the two once the object list has been
 * processed. The static flags report when the level is ready, and prefabs are cached in fields
 * after their first load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The work runs through StartCoroutine, so this must live on an active GameObject. Deactivating or
/// destroying that object stops the coroutines partway, and levelIsLoaded then stays as it was.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Within this class it is only ever assigned true, at the very end of StartInstantiation after
    /// tiles, objects and links exist. Nothing here sets it back to false, so a second load begins
    /// with it still true unless outside code clears it.
    /// </summary>
    public static bool levelIsLoaded = false; //Bool checked by the loadScreen
    /// <summary>
    /// Only cleared here, at the end of StartInstantiation. An early return from InstantiateMap
    /// leaves it unchanged, because none of those exit paths touch it.
    /// </summary>
    public static bool levelIsBeingLoad = false;
    /// <summary>
    /// When true, the tile and object loops yield to the end of the frame at intervals so a load
    /// spreads over several frames. When false, no tile yields, but the load still spans at least
    /// two frames because InstantiateObjects always yields once before creating objects.
    /// </summary>
    static public bool loadInGame = false;
    /// <summary>
    /// Variables de calculo
    /// </summary>
    private float tilePosX, tilePosY;
    /// <summary>
    /// Scratch vector for PositionTile. All three components are overwritten on every call, so
    /// nothing carries over from one tile to the next.
    /// </summary>
    private Vector3 newtilePos;
    /// <summary>
    /// Variables guardadas para la constructora de tiles
    /// </summary>
    private GameObject _tileBasic, _tileBreakable, _tileFountain;
    /// <summary>
    /// Holds the tile most recently built by CreateTile. StartInstantiation declares a local of the
    /// same name for the returned tile, so the two are separate variables.
    /// </summary>
    private GameObject newTile;
    /// <summary>
    /// Results of Resources.LoadAll for each atlas the map names. Entries are indexed directly by
    /// sprite IDs from the tile data. The 'as Sprite' casts in CreateTile yield null for any entry
    /// at that index that is not a Sprite, and an ID past the end throws IndexOutOfRangeException.
    /// </summary>
    private Object[] _spritesTileReferences, _spritesDecorationReferences;
    private Object[] _spritesBorderReferences, _spritesShadowReferences, _spritesWaterShadowReferences;

    /// <summary>
    /// Root of the built level, named after the map and placed at the world origin. The spawn
    /// point, the water, the tiles and the objects all hang beneath it, so local positions under it
    /// match world positions.
    /// </summary>
    private GameObject _mapGO;
    /// <summary>
    /// Parent of the per-floor objects. CreateTile first parents each tile here, and
    /// StartInstantiation then moves the tile under its own floor object.
    /// </summary>
    private GameObject _tileGO;
    /// <summary>
    /// Parent of every created map object. It is made at the start of InstantiateObjects, before
    /// any object, so the shared setup can always parent to it.
    /// </summary>
    private GameObject _inGameObjectsGO;

    /// <summary>
    /// Reused color for tile tinting. CreateTile overwrites r, g and b from the tile data and
    /// always sets alpha to 1.
    /// </summary>
    private Color _tileTint;

    /// <summary>
    /// Collider shapes keyed by collider type, rebuilt from the TilesColliders resources on each
    /// InstantiateMap call. CreateTile looks up every tile's type here, so each type a map uses
    /// needs one entry. Two resources with the same type make Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    Dictionary<Tile.ColliderType, PolygonCollider2D> collidersDictionary = new Dictionary<Tile.ColliderType, PolygonCollider2D>();
    /// <summary>
    /// Interactuable objects keyed by objectID, filled during InstantiateObjects and read by
    /// ConnectInteractuableObjects. A second object with the same ID makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    Dictionary<int, InteractuableObject> interactuableObjectByID = new Dictionary<int, InteractuableObject>();
    /// <summary>
    /// Objects whose XML gave a nonzero objectToActivateID. Each is resolved against
    /// interactuableObjectByID only after every object has been created.
    /// </summary>
    List<InteractuableObject> objectThatActivateOthers = new List<InteractuableObject>();



    /// <summary> 
    /// /////////////////////////////////
    ///  Recursos cargados para el xml
    /// ////////////////////////////////
    /// </summary>
    MapContainerXML map;
    /// <summary>
    /// Side length of the tile grid. Both halves of the diamond walk in StartInstantiation are
    /// bounded by it. InstantiateMap resets it to 0 before every load, so a failed load keeps no
    /// size from an earlier map.
    /// </summary>
    int mapSize = 0;
    /// <summary>
    /// Scratch vectors for setNewObjectTransform. Each call overwrites every component before
    /// applying them.
    /// </summary>
    Vector3 newPos;
    Vector3 newRot;
    Vector3 newScale;

    /// <summary>
    /// Prefab caches that LoadPrefab fills through ref on first use. They are never cleared, so
    /// later objects and later InstantiateMap calls on the same component reuse the loaded prefab.
    /// </summary>
    GameObject _dockPrefab, _carnivorousPlantPrefab, _movingPlatformPrefab, _movingSpikedBallPrefab;
    GameObject _chestPrefab, _minePrefab, _keyPrefab, _crystalPrefab, _projectileStopperPrefab, _sabioPrefab;
    GameObject _housePrefab, _palmTreePrefab, _scrubGreenPrefab, _scrubBrownPrefab, _scrubPurplePrefab, _waterFloatingTileShadowPrefab, _waterRock1Prefab, _waterRock2Prefab, _waterRock3Prefab;
    GameObject _shell1Prefab, _shell2Prefab, _shell3Prefab, _starFishPrefab, _rootsPrefab, _volcanPrefab, _volcan2Prefab, _dangerLavaPrefab, _volcanicTreePrefab;
    GameObject _mapCenterPrefab, _boxPrefab, _manivelaPrefab, _throwStonesPrefab, _boatPrefab, _vasePrefab, _barrelPrefab, _checkpointPrefab, _boatBlockerPrefab;
    GameObject _coinPrefab, _aquaticCoinPrefab, _handlePrefab, _droppedCannonBallPrefab, _ropePrefab, _usableCannonPrefab;
    GameObject _bombardmentZonePrefab, _bombardmentPointPrefab, _collectiblePrefab, _switchPrefab, _breakableWallPrefab, _doorPrefab, _barrierPrefab, _cannonGroupPrefab;
    /// <summary>
    /// _cannonPrefab and _cannonBallPrefab are loaded inside instantiateCannonGroup rather than
    /// through LoadPrefab. They use the same load-once caching.
    /// </summary>
    GameObject _cannonPrefab, _cannonBallPrefab;
    GameObject _initialHelpMovePrefab, _initialHelpBreakPrefab, _initialHelpJumpPrefab, _helpOldmanPrefab;

    /// <summary>
    /// Entry point. It loads the map by name, prepares the shared resources and starts the
    /// coroutine that builds the level, then returns before the level exists; callers learn of
    /// completion through levelIsLoaded. Each failure path logs a message and returns, building
    /// nothing further and leaving the static flags untouched.
    /// </summary>
    public void InstantiateMap(string mapName)
    {
        // Cleared first, so a load that fails below does not leave the previous map's size behind.
        mapSize = 0;
        // carga del mapa
        map = XMLMapDecoder.LoadMap(mapName);

        // A null result from XMLMapDecoder.LoadMap stops the load before any scene object or
        // resource is touched.
        if (map == null)
        {
            Debug.Log("Cannot load map " + mapName + " beacuse it was not found in the resources folder");
            return;
        }

        // Each sprite array holds every asset under BuildAtlas/<atlas name>, and CreateTile
        // indexes them by sprite ID.
        { //sirve para buscar la referencia de cada sprite en el spritemap, lo jorobante es que solo detecta la ultima referencia de cada sprite en orden cronologico del spritemap
            Debug.Log("what");
            _spritesTileReferences = Resources.LoadAll("BuildAtlas/" + map.atlasTileName);
            _spritesBorderReferences = Resources.LoadAll("BuildAtlas/" + map.atlasBorderName);
            _spritesDecorationReferences = Resources.LoadAll("BuildAtlas/" + map.atlasDecorationName);
            _spritesShadowReferences = Resources.LoadAll("BuildAtlas/" + map.atlasShadowName);
            _spritesWaterShadowReferences = Resources.LoadAll("BuildAtlas/" + map.atlasWaterShadowName);
        }

        // carga de prefab gamobject como tal
        _tileBasic = (GameObject)Resources.Load(TagManager.PathFromResourcesTiles + "tileBasic", typeof(GameObject));
        // All three tile prefabs are required. The first missing one ends the load after logging,
        // before the map root is created, so the scene is left with no partial level.
        if (!_tileBasic)
        {
            Debug.Log("There is not a prefab called tileBasic in the resources folder specifically ");
            return;
        }

        _tileBreakable = (GameObject)Resources.Load(TagManager.PathFromResourcesTiles + "tileBreakable", typeof(GameObject));
        if (!_tileBreakable)
        {
            Debug.Log("There is not a prefab called tileBreakable in the resources folder specifically ");
            return;
        }

        _tileFountain = (GameObject)Resources.Load(TagManager.PathFromResourcesTiles + "tileFountain", typeof(GameObject));
        if (!_tileFountain)
        {
            Debug.Log("There is not a prefab called tileFountain in the resources folder specifically ");
            return;
        }

        if (map != null)
        {
            //Cargar colliders
            collidersDictionary.Clear();
            // The foreach casts every asset under TilesColliders to GameObject, so an asset of
            // another kind throws InvalidCastException. Each must also carry a Tile and a
            // PolygonCollider2D. The dictionary was cleared just before, so loading again does not
            // re-add existing keys.
            Object[] collidersTiles = Resources.LoadAll("TilesColliders");
            foreach (GameObject collider in collidersTiles)
            {
                collidersDictionary.Add(collider.GetComponent<Tile>().colliderType, collider.GetComponent<PolygonCollider2D>());
            }
            // instanciar objeto padre mapa
            _mapGO = new GameObject(map.mapName);
            // At the origin, local positions given to direct children of the root equal world
            // positions.
            _mapGO.transform.position = Vector3.zero;

            // Stored for StartInstantiation, which runs later in the coroutine and reads it to
            // bound its loops.
            mapSize = map.size;



            //crear tile de spawn
            GameObject spawnPoint = new GameObject(TagManager.TagInitialSpawnPoint);
            // Tagged and named with the same TagManager value so other code can locate it. Its
            // position comes from the map data as a local position under the root. A Tile
            // component is added only to carry the spawn floor number.
            spawnPoint.tag = TagManager.TagInitialSpawnPoint;
            spawnPoint.transform.parent = _mapGO.transform;
            spawnPoint.transform.localPosition = new Vector3(map.initialSpawnPoint.x, map.initialSpawnPoint.y, map.initialSpawnPoint.z);
            Tile spawnPointTile = spawnPoint.AddComponent<Tile>();
            spawnPointTile.floor = map.initialSpawnPointFloor;

            ///Instanciar agua
            GameObject waterGO = InstantiatePrefab((GameObject)Resources.Load("Water", typeof(GameObject)));
            waterGO.transform.parent = _mapGO.transform;
            waterGO.name = "Water";
            // Applies the map's water transform, fog positions, animation values and material.
            // This runs after parenting, so the transform values act relative to the map root.
            loadWaterParameter(waterGO, map.water);

            // Tile and object creation continue in coroutines after this method returns. The map
            // root, the spawn point and the water already exist when the first tile is built.
            StartCoroutine(StartInstantiation());
        }
    }

    /// <summary>
    /// Turns each activator's stored target ID into a direct reference. It must run after
    /// InstantiateObjects finishes, because a target may come later in the object list than its
    /// activator. An ID with no registered object makes the dictionary indexer throw
    /// KeyNotFoundException and stops the loop there.
    /// </summary>
    private void ConnectInteractuableObjects()
    {
        foreach (InteractuableObject inter in objectThatActivateOthers)
        {
            // Only objects passed to storeInteractuableObjectWithID can be found here. For
            // example, if a switch names the ID of a coin, the lookup fails, because coins are
            // never registered.
            inter.objectToActivate = interactuableObjectByID[inter.objectToActivateID];
        }
    }

    /// <summary>
    /// Coroutine that builds every floor's tiles, then waits for object creation, links activators
    /// and finally raises the completion flags.
    /// </summary>
    IEnumerator StartInstantiation()
    {
        //Instanciar Suelo
        _tileGO = new GameObject("Tiles");
        // Created here rather than in InstantiateMap, and parented under the map root before
        // CreateTile parents any tile to it.
        _tileGO.transform.parent = _mapGO.transform;

        /// Conjuntos logicos de las coordenadas de los tiles en la rejilla del juego, analogamente al editor
        foreach (FloorXML floor in map.floors)
        {
            // Per-floor counters, reset for each floor. cellId numbers every cell of the diamond
            // in walk order. currentTileID indexes the floor's stored tiles. heightMultiplier
            // counts lines and drives the vertical offset. totalCellsPerLine is the index of the
            // last cell in the current line.
            int heightMultiplier = 0, currentCellsPerLine = 0, cellId = 0, currentTileID = 0, orderInLayer = 0, totalCellsPerLine = 0;
            // One child object per floor, named from floorNumber, so tiles on different floors sit
            // under separate parents.
            GameObject newFloor = new GameObject("Floor" + floor.floorNumber);
            newFloor.transform.parent = _tileGO.transform;
            // Upper half of the diamond, where line n holds n + 1 cells. For mapSize 3 it visits
            // lines of 1, 2 and 3 cells, giving cellIds 0 to 5, with heightMultiplier reaching 3.
            for (int currentLine = 0; currentLine < mapSize; currentLine++)
            {
                // Stops the walk for this floor once every stored tile has been placed, and skips
                // the remaining lines.
                if (floor.tiles.Count <= currentTileID)
                    break;
                // The sorting order depends only on the line and the floor number, so every tile
                // in one line shares it.
                orderInLayer = TileEditorManager.calculateSortingOrderForTile(currentLine, floor.floorNumber);
                totalCellsPerLine = currentLine;
                heightMultiplier++;
                currentCellsPerLine = 0;
                while (currentCellsPerLine <= totalCellsPerLine)
                {

                    // Stored tiles form a sparse list in ascending id order, and a tile is built
                    // only when the next stored id equals the current cell. If the next stored id
                    // is lower than cellId, it never matches again, and no later tile of this
                    // floor is created.
                    if (floor.tiles.Count > currentTileID && floor.tiles[currentTileID].id == cellId)
                    {
                        GameObject newTile = CreateTile(cellId, currentTileID, orderInLayer, floor);
                        newTile.transform.parent = newFloor.transform;
                        // Placed after parenting. PositionTile sets the world position starting
                        // from the tile's current world y, so the new parent does not shift it.
                        PositionTile(newTile, totalCellsPerLine, currentCellsPerLine, heightMultiplier, floor.floorNumber);
                        //Instanciará una celula cada varios frames, para mejorar el rendimiento (no es necesario ahora)
                        if (loadInGame && cellId % 20 == 0)
                        {
                            // With loadInGame, the coroutine pauses only after creating a tile
                            // whose cellId is a multiple of 20, such as 0, 20 or 40. Empty cells
                            // never pause, so on a sparse floor the gap between pauses varies.
                            yield return new WaitForEndOfFrame();
                        }
                        // Advances only when a stored tile was used, so currentTileID always
                        // points at the next tile still to be placed.
                        currentTileID++;
                    }

                    // Advances for every cell, empty or not. It keeps counting across lines and on
                    // into the lower half without resetting.
                    cellId++;
                    currentCellsPerLine++;
                }
            }


            // Lower half, where each line has one cell fewer. The loop starts at mapSize + 1, so
            // for mapSize 3 it runs only for currentLine 4: totalCellsPerLine drops from 2 to 1,
            // and cellIds 6 and 7 are visited.
            for (int currentLine = mapSize + 1; currentLine < mapSize * 2; currentLine++)
            {
                if (floor.tiles.Count <= currentTileID)
                    break;

                // Decremented before the inner loop, so the first line of this half has mapSize -
                // 1 cells.
                totalCellsPerLine--;
                // heightMultiplier keeps rising across both halves, so each line sits half a
                // vertical diagonal above the one before it.
                heightMultiplier++;
                orderInLayer = TileEditorManager.calculateSortingOrderForTile(currentLine - 1, floor.floorNumber);
                currentCellsPerLine = 0;

                while (currentCellsPerLine <= totalCellsPerLine)
                {
                    if (floor.tiles.Count > currentTileID && floor.tiles[currentTileID].id == cellId)
                    {
                        GameObject newTile = CreateTile(cellId, currentTileID, orderInLayer, floor);
                        newTile.transform.parent = newFloor.transform;
                        PositionTile(newTile, totalCellsPerLine, currentCellsPerLine, heightMultiplier, floor.floorNumber);
                        //Instanciará una celula cada varios frames, para mejorar el rendimiento (no es necesario ahora)
                        if (loadInGame && cellId % 20 == 0)
                        {
                            // The same 20-cell pause rule as the upper half, keyed on the running
                            // cellId.
                            yield return new WaitForEndOfFrame();
                        }

                        // Kept aligned with the stored tiles exactly as in the upper half.
                        currentTileID++;
                    }

                    cellId++;
                    currentCellsPerLine++;
                }
            }

        }
        //Instanciar Objetos del mapa 
        yield return StartCoroutine(InstantiateObjects());
        // Runs only after the nested object coroutine has finished, because yielding
        // StartCoroutine waits for it. Linking any earlier could miss targets not yet created.
        ConnectInteractuableObjects();

        // The flags are raised last, once tiles, objects and links all exist.
        levelIsLoaded = true;
        levelIsBeingLoad = false;
        yield return null;
    }

    /// <summary>
    /// Creates every map object under a fresh parent in two passes over map.objects: boats first,
    /// then every other type in list order. Each created object is parented, given its floor and
    /// help-bubble type, and placed from its XML transform, in that order.
    /// </summary>
    IEnumerator InstantiateObjects()
    {
        _inGameObjectsGO = new GameObject(TagManager.InGameObjectsGOName);
        _inGameObjectsGO.transform.parent = _mapGO.transform;
        // Yields one frame before any object is created, whatever loadInGame is set to.
        yield return null;

        GameObject newObject = null;

        // Both link collections are cleared here rather than in InstantiateMap, so they hold only
        // this load's objects when ConnectInteractuableObjects runs.
        interactuableObjectByID.Clear();
        objectThatActivateOthers.Clear();
        // Counts entries in the second pass and spaces the optional frame pauses.
        int countObjects = 0;
        InGameObject inGameObjectScript;

        // First pass, boats only, so each boat exists before any other object is instantiated.
        // This pass never pauses between objects.
        foreach (ObjectXML objectXML in map.objects)
        {
            if (objectXML.type == InGameObject.InGameObjectType.BOAT)
            {
                newObject = instantiateBoat(objectXML);
                newObject.transform.parent = _inGameObjectsGO.transform;
                inGameObjectScript = newObject.GetComponent<InGameObject>();
                inGameObjectScript.floor = objectXML.floor;
                inGameObjectScript.bubbleImageType = objectXML.helpBubbleImageType;
                // The transform is applied after parenting, matching the shared setup in the
                // second pass.
                setNewObjectTransform(newObject, objectXML.transform);
            }
        }

        // Second pass. It dispatches on type, and each branch that builds an object falls through
        // to the shared setup at the bottom of the loop.
        foreach (ObjectXML objectXML in map.objects)
        {
            // Counted before dispatch, so boats and types with no branch also advance the count
            // that spaces the pauses.
            countObjects++;
            if (objectXML.type == InGameObject.InGameObjectType.MINES)
            {
                newObject = instantiateMine(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.KEY)
            {
                newObject = instantiateKey(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.CRYSTAL)
            {
                newObject = instantiateCrystal(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.HOUSE)
            {
                newObject = instantiateHouse(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.PALM_TREE)
            {
                newObject = instantiatePalmTree(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SCRUB_BROWN)
            {
                newObject = instantiateScrubBrown(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SCRUB_GREEN)
            {
                newObject = instantiateScrubGreen(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SCRUB_PURPLE)
            {
                newObject = instantiateScrubPurple(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.WATER_ROCK1)
            {
                newObject = instantiateWaterRock1(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.WATER_ROCK2)
            {
                newObject = instantiateWaterRock2(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.WATER_ROCK3)
            {
                newObject = instantiateWaterRock3(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.FLOATING_TILE_SHADOW)
            {
                newObject = instantiateFloatingTileShadow(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.STARFISH)
            {
                newObject = instantiateStarfish(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SHELL1)
            {
                newObject = instantiateShell1(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SHELL2)
            {
                newObject = instantiateShell2(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SHELL3)
            {
                newObject = instantiateShell3(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.VOLCAN)
            {
                newObject = instantiateVolcan(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.VOLCAN2)
            {
                newObject = instantiateVolcan2(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.DANGERLAVA)
            {
                newObject = instantiateDangerLava(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.COIN)
            {
                newObject = instantiateCoin(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.AQUATIC_COIN)
            {
                newObject = instantiateAquaticCoin(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.HANDLE)
            {
                newObject = instantiateHandle(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.DROPPED_CANNONBALL)
            {
                newObject = instantiateDroppedCannonBall(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.ROPE)
            {
                newObject = instantiateRope(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.COLLECTIBLE)
            {
                newObject = instantiateCollectible(objectXML);
            }

            else if (objectXML.type == InGameObject.InGameObjectType.CHECKPOINT)
            {
                newObject = instantiateCheckpoint(objectXML);
            }

            else if (objectXML.type == InGameObject.InGameObjectType.CANNON_GROUP)
            {
                newObject = instantiateCannonGroup(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.MOVING_PLATFORM)
            {
                newObject = instantiateMovingPlatform(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.MOVING_SPIKED_BALL)
            {
                newObject = instantiateMovingSpikedBall(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BOX)
            {
                newObject = instantiateBox(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BOAT)
            {
                // Boats were already built in the first pass, so skipping them here creates each
                // boat once.
                continue;
            }
            else if (objectXML.type == InGameObject.InGameObjectType.DOCK)
            {
                newObject = instantiateDock(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.VASE)
            {
                newObject = instantiateVase(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BARREL)
            {
                newObject = instantiateBarrel(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BOAT_BLOCKER)
            {
                newObject = instantiateBoatBlocker(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BOMBARDMENT_ZONE)
            {
                newObject = instantiateBombardmentZone(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BOMBARDMENT_POINT)
            {
                newObject = instantiateBombardmentPoint(objectXML);
            }

            else if (objectXML.type == InGameObject.InGameObjectType.MAP_CENTER)
            {
                newObject = instantiateMapCenter(objectXML);
            }

            else if (objectXML.type == InGameObject.InGameObjectType.PROJECTILE_STOPPER)
            {
                newObject = instantiateProjectileStopper(objectXML);
            }

            //Interactuables////////////
            else if (objectXML.type == InGameObject.InGameObjectType.SABIO)
            {
                newObject = instantiateSabio(objectXML);
                // Registered by ID so that activators can target it. Only branches that call
                // storeInteractuableObjectWithID produce objects that can be targets.
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.CHEST)
            {
                newObject = instantiateChest(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.CARNIVOROUSPLANT)
            {
                newObject = instantiateCarnivorousPlant(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.SWITCH)
            {
                newObject = instantiateSwitch(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BREAKABLE_WALL)
            {
                newObject = instantiateBreakableWall(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.DOOR)
            {
                newObject = instantiateDoor(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.BARRIER)
            {
                newObject = instantiateBarrier(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.MANIVELA)
            {
                newObject = instantiateManivela(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.THROW_STONE)
            {
                newObject = instantiateThrowStone(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }

            else if (objectXML.type == InGameObject.InGameObjectType.USABLE_CANNON)
            {
                newObject = instantiateUsableCannon(objectXML);
                storeInteractuableObjectWithID(newObject, objectXML);
            }

            else if (objectXML.type == InGameObject.InGameObjectType.HELP_MOVE)
            {
                // Unlike the break help below, the move help is not registered, so no activator
                // can target it.
                newObject = instantiateInitialHelpMove(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.HELP_BREAK)
            {
                newObject = instantiateInitialHelpBreak(objectXML);
                // HELP_BREAK is the only help type registered as a target. Its prefab must
                // therefore carry an InteractuableObject component.
                storeInteractuableObjectWithID(newObject, objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.HELP_JUMP)
            {
                newObject = instantiateInitialHelpJump(objectXML);
            }
            else if (objectXML.type == InGameObject.InGameObjectType.HELP_OLDMAN)
            {
                newObject = instantiateInitialHelpOldman(objectXML);
            }
            else
            {
                // A type with no branch is skipped; the objects listed after it are still created.
                Debug.Log("No se ha podido instanciar los objetos de tipo " + objectXML.type + " porque no se ha implementado");
                continue;
            }
            // Shared setup for every created object. Parenting comes first, so the XML transform
            // applied below is local to the objects parent.
            newObject.transform.parent = _inGameObjectsGO.transform;
            // Every prefab reaching this point must carry an InGameObject component, because the
            // floor and the bubble type are written through it.
            inGameObjectScript = newObject.GetComponent<InGameObject>();
            inGameObjectScript.floor = objectXML.floor;
            inGameObjectScript.bubbleImageType = objectXML.helpBubbleImageType;
            setNewObjectTransform(newObject, objectXML.transform);
            //Instanciará un objeto cada varios frames, para mejorar el rendimiento (no es necesario ahora)
            if (loadInGame && countObjects % 15 == 0)
            {
                // With loadInGame, pauses when the counted entry number is a multiple of 15, for
                // example after the 15th and the 30th. If that entry was a boat or an unknown
                // type, it continued before this check, and that pause does not happen.
                yield return new WaitForEndOfFrame();
            }
        }
    }







    /// Función para guardar los interactuables en un IDictionary de (id,interactuableObject) para después poder acceder desde cualquier
   //otro objeto a los interactuables, de esta manera se puede guardar una referencia a el interactuable a activar o desactivar
    private void storeInteractuableObjectWithID(GameObject newObject, ObjectXML objectXML)
    {
        // The key is the component's objectID, which each instantiate helper copied from the XML
        // before this call. The prefab must carry an InteractuableObject component.
        InteractuableObject interactuableObject = newObject.GetComponent<InteractuableObject>();
        // Dictionary.Add throws ArgumentException on a repeated objectID, so registered objects
        // need unique IDs within a map.
        interactuableObjectByID.Add(interactuableObject.objectID, interactuableObject);
    }






    /// <summary>
    /// Copies the position, Euler rotation and scale from XML into the local transform values, so
    /// the result depends on the current parent; callers parent first. It reuses the newPos, newRot
    /// and newScale fields and overwrites every component on each call.
    /// </summary>
    private void setNewObjectTransform(GameObject newObject, TransformXML transformXML)
    {
        newPos.x = transformXML.position.x;
        newPos.y = transformXML.position.y;
        newPos.z = transformXML.position.z;
        newObject.transform.localPosition = newPos;

        newRot.x = transformXML.rotation.x;
        newRot.y = transformXML.rotation.y;
        newRot.z = transformXML.rotation.z;
        // The rotation is applied as Euler angles in degrees, which is the unit localEulerAngles
        // uses.
        newObject.transform.localEulerAngles = newRot;

        newScale.x = transformXML.scale.x;
        newScale.y = transformXML.scale.y;
        newScale.z = transformXML.scale.z;
        newObject.transform.localScale = newScale;
    }




    /// <summary>
    /// Thin wrapper over Object.Instantiate. The copy keeps the prefab's position and rotation and
    /// gets "(Clone)" added to its name.
    /// </summary>
    private GameObject InstantiatePrefab(GameObject prefab)
    {
        return Instantiate(prefab);
    }

    /// <summary>
    /// Builds one tile from stored entry currentTileID of the floor. It picks the prefab by tile
    /// type, copies the sprite IDs, sets the renderer sprites from the atlases, and applies the
    /// sorting order, tint and collider. tileID is the cell number, used for the name and
    /// idInFloor, and is separate from the index into floor.tiles.
    /// </summary>
    private GameObject CreateTile(int tileID, int currentTileID, int orderInLayer, FloorXML floor)
    {
        // Breakable and Fountain tiles have their own prefabs. Every other type, WaterShadow
        // included, uses the basic prefab.
        if (floor.tiles[currentTileID].type == Tile.TileType.Breakable)
        {
            newTile = Instantiate(_tileBreakable);
        }
        else if (floor.tiles[currentTileID].type == Tile.TileType.Fountain)
        {
            newTile = Instantiate(_tileFountain);
        }
        else
        {
            newTile = Instantiate(_tileBasic);
        }

        // The name carries the cell number, so cell 7 becomes "Tile 7", whatever its position in
        // the stored list.
        newTile.name = "Tile " + tileID;
        Tile inGameTileScript = newTile.GetComponent<Tile>();

        inGameTileScript.idInFloor = tileID;
        //Sprites

        inGameTileScript.tileSpriteID = floor.tiles[currentTileID].tileSpriteID;
        inGameTileScript.shadowID = floor.tiles[currentTileID].shadowSpriteID;
        // -1 marks a tile with no shadow. The shadow child is switched on only otherwise, and the
        // matching sprite is assigned further below under the same test.
        if (inGameTileScript.shadowID != -1)
        {
            inGameTileScript.shadowRenderer.gameObject.SetActive(true);
        }
        inGameTileScript.borderID = floor.tiles[currentTileID].borderSpriteID;
        // Border handling follows the same -1 rule as the shadow.
        if (inGameTileScript.borderID != -1)
        {
            inGameTileScript.borderRenderer.gameObject.SetActive(true);
        }
        inGameTileScript.type = floor.tiles[currentTileID].type;
        inGameTileScript.floor = floor.floorNumber;
        //Parent
        newTile.transform.parent = _tileGO.transform;

        //Aqui el inGameTile original detectaba si alguno de sus decorations no tenia sprite, pero no debería pasar
        //Apsolutamente ningún decoration debería no tener sprite, los que tengan su propio script deberían tratarse como objetos ingame.

        /// ///////////////////////////////////
        /// Obtengo la referencia al sprite de
        /// la lista total de sprites en el 
        /// atlas mediante su ID
        /// ///////////////////////////////////

        //Creo una referencia para renderizar y me devuelve en que sprite está el sprite que quiero de la lista total, solo funciona con el ultimo que encuentra

        SpriteRenderer inGameRender = inGameTileScript.tileRenderer;
        // The main sprite reads the same tileSpriteID from one of two atlases. WaterShadow tiles
        // use the water-shadow atlas, and all other tiles use the tile atlas.
        Sprite spriteFromIndexFloor;
        if (inGameTileScript.type == Tile.TileType.WaterShadow)
        {
            spriteFromIndexFloor = _spritesWaterShadowReferences[floor.tiles[currentTileID].tileSpriteID] as Sprite;
        }
        else
        {
            spriteFromIndexFloor = _spritesTileReferences[floor.tiles[currentTileID].tileSpriteID] as Sprite;
        }




        // A null from the cast above leaves the renderer with no sprite.
        inGameRender.sprite = spriteFromIndexFloor;
        foreach (DecorationXML decorationXML in floor.tiles[currentTileID].decorations)
        {
            // Each decoration's sprite comes from the decoration atlas at its spriteID, and that
            // ID is passed along with the sprite.
            inGameTileScript.decorationsScript.addNewDecoration(_spritesDecorationReferences[decorationXML.spriteID] as Sprite, decorationXML.spriteID);
        }

        if (floor.tiles[currentTileID].shadowSpriteID != -1)
        {
            inGameTileScript.shadowRenderer.sprite = _spritesShadowReferences[floor.tiles[currentTileID].shadowSpriteID] as Sprite;
        }

        if (floor.tiles[currentTileID].borderSpriteID != -1)
        {
            inGameTileScript.borderRenderer.sprite = _spritesBorderReferences[floor.tiles[currentTileID].borderSpriteID] as Sprite;
        }
        //Layers sorting order
        inGameTileScript.setOrderInLayer(orderInLayer);

        //Tint
        _tileTint.r = floor.tiles[currentTileID].Tint.R;
        _tileTint.g = floor.tiles[currentTileID].Tint.G;
        _tileTint.b = floor.tiles[currentTileID].Tint.B;
        // Alpha is fixed at 1, so the stored tint changes only the color and never makes a tile
        // transparent.
        _tileTint.a = 1;
        inGameRender.color = _tileTint;

        Tile.ColliderType colliderType = floor.tiles[currentTileID].colliderType;

        // The collider shape for this type must exist in collidersDictionary; otherwise the
        // indexer throws KeyNotFoundException before the tile is returned.
        TileEditorManager.setTileCollider(inGameTileScript, colliderType, collidersDictionary[colliderType]);


        // The tile is returned parented under _tileGO; StartInstantiation then moves it to its
        // floor and places it.
        return newTile;
    }

    /// <summary>
    /// Turns a cell's line and column into a world position on the diamond. With D the horizontal
    /// diagonal, x = -total*D/2 + column*D centers each line, so a line with totalCellsPerLine 2
    /// puts cells at -D, 0 and +D. y adds heightMultiplier half vertical diagonals, plus half a
    /// tile thickness per floor, to the tile's current y.
    /// </summary>
    private void PositionTile(GameObject newTile, int totalCellsPerLine, int currentCellsPerLine, int heightMultiplier, int floorNumber)
    {
        tilePosX = ((totalCellsPerLine * (-Geometry.TileHorizontalDiagonal) / 2) + (((currentCellsPerLine) * Geometry.TileHorizontalDiagonal)));
        // Both coordinates pass through MyUtils.Round with an argument of 4 before they are
        // assigned.
        tilePosX = MyUtils.Round(tilePosX, 4);
        // Starts from the tile's current world y, which Instantiate copied from the prefab, so any
        // y offset built into the prefab is kept.
        tilePosY = newTile.transform.position.y + (heightMultiplier * Geometry.TileVerticalDiagonal / 2) + ((Geometry.TileThickness / 2) * floorNumber);
        tilePosY = MyUtils.Round(tilePosY, 4);
        newtilePos.x = tilePosX;
        newtilePos.y = tilePosY;
        // Every tile gets z 0, so tiles never differ in depth.
        newtilePos.z = 0;
        newTile.transform.position = newtilePos;
    }

    /// <summary>
    /// Returns the cached prefab, loading it from Resources on first use and storing it through the
    /// ref field so later calls skip the load. On a missing resource it logs and returns null,
    /// leaving the field null so the next call tries again. Callers pass the result straight to
    /// InstantiatePrefab, and Object.Instantiate throws ArgumentException when given null.
    /// </summary>
    private GameObject LoadPrefab(ref GameObject usedPrefab, string prefabRoute)
    {
        if (usedPrefab == null)
        {
            usedPrefab = Resources.Load(prefabRoute, typeof(GameObject)) as GameObject;
            if (!usedPrefab)
            {
                Debug.Log("There is not a prefab called " + prefabRoute + "in the resources folder specifically ");
                return null;
            }
        }

        return usedPrefab;
    }


    /// =============================
    /// ==========Carga de agua======
    /// =============================

    private void loadWaterParameter(GameObject waterGO, WaterXML waterXML)
    {
        // The water object is already parented to the map root, so these transform values are
        // local to it.
        setNewObjectTransform(waterGO, waterXML.transform);
        // The water prefab needs a direct child named Fog with a FogManager, because
        // Transform.Find returns null when no such child exists.
        FogManager fog = waterGO.transform.Find("Fog").GetComponent<FogManager>();
        // The fog positions are passed in upper, bottom, left, right order, each converted from
        // XML by getVector3.
        fog.SetPositions(waterXML.fogPositions.upperFogPosition.getVector3(),
                        waterXML.fogPositions.bottomFogPosition.getVector3(),
                        waterXML.fogPositions.leftFogPosition.getVector3(),
                        waterXML.fogPositions.rightFogPosition.getVector3()
            );
        // GetComponentInChildren also checks the water object itself and returns the first
        // LiquidAnim it finds.
        LiquidAnim liquid = waterGO.GetComponentInChildren<LiquidAnim>();
        liquid.AnimTileX = waterXML.animTileX;
        liquid.AnimTileY = waterXML.animTileY;
        liquid.animSpeedFPS = waterXML.animSpeedFPS;
        liquid.framesCount = waterXML.framesCount;
        // The texture size and the scroll speed are each built from separate x and y values in the
        // XML.
        liquid.textureSize = new Vector2(waterXML.textureSizeX, waterXML.textureSizeY);
        liquid.scrollSpeed = new Vector2(waterXML.scrollSpeedX, waterXML.scrollSpeedY);
        // The material is chosen from the map's waterType through the Water component on the root
        // of the water prefab.
        waterGO.GetComponent<Water>().setMaterial(waterXML.waterType);
    }



    //================== ObjectsMapXML

    /// ============ Muelles
    private GameObject instantiateDock(ObjectXML objectXML)
    {
        // Creates a dock from the Map prefab folder. boatOnDestroyedPos is a transform on the
        // dock, and only its local position is taken from the XML.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _dockPrefab, "InGameObjects/Map/Dock"));
        Dock dockInGameScript = newObject.GetComponent<Dock>();

        dockInGameScript.objectID = objectXML.objectID;
        dockInGameScript.remotelyActivated = objectXML.dock.remotelyActivated;
        dockInGameScript.isBoatOnThisDock = objectXML.dock.isBoatOnThisDock;
        dockInGameScript.boatOnDestroyedPos.localPosition = new Vector3(objectXML.dock.onBoatDestroyedPos.x, objectXML.dock.onBoatDestroyedPos.y, objectXML.dock.onBoatDestroyedPos.z);
        dockInGameScript.onDestroyFacing = objectXML.dock.onDestroyedFacing;

        // A target ID of 0 means no target, and only nonzero IDs queue the dock for linking. Docks
        // are never registered by ID themselves, so in this loader they can activate others but
        // cannot be targeted.
        if (objectXML.dock.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(dockInGameScript);
            dockInGameScript.objectToActivateID = objectXML.dock.objectToActivateID;
        }

        return newObject;
    }


    /// ============ Sabio
    /// 

    private GameObject instantiateSabio(ObjectXML objectXML)
    {
        // Copies the ID, the scale animation values and the remote-activation flag from the sabio
        // block of the XML.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _sabioPrefab, "InGameObjects/Map/Sabio"));
        Sabio sabioInGameScript = newObject.GetComponent<Sabio>();

        sabioInGameScript.objectID = objectXML.objectID;
        sabioInGameScript.scaleSpeed = objectXML.sabio.scaleSpeed;
        sabioInGameScript.remotelyActivated = objectXML.sabio.remotelyActivated;
        sabioInGameScript.scaleMultiplier = objectXML.sabio.scaleMultiplier;
        // For example, objectToActivateID 12 queues this Sabio, and once all objects exist, its
        // objectToActivate becomes the registered object whose objectID is 12.
        if (objectXML.sabio.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(sabioInGameScript);
            sabioInGameScript.objectToActivateID = objectXML.sabio.objectToActivateID;
        }

        return newObject;
    }

    private GameObject instantiateChest(ObjectXML objectXML)
    {
        // Same pattern as instantiateSabio, but reading the chest block of the XML; the caller
        // registers the chest by ID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _chestPrefab, "InGameObjects/Map/Chest"));

        Chest chestInGameScript = newObject.GetComponent<Chest>();

        chestInGameScript.objectID = objectXML.objectID;
        chestInGameScript.scaleSpeed = objectXML.chest.scaleSpeed;
        chestInGameScript.remotelyActivated = objectXML.chest.remotelyActivated;
        chestInGameScript.scaleMultiplier = objectXML.chest.scaleMultiplier;
        if (objectXML.chest.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(chestInGameScript);
            chestInGameScript.objectToActivateID = objectXML.chest.objectToActivateID;
        }

        return newObject;
    }

    private GameObject instantiateMovingPlatform(ObjectXML objectXML)
    {
        // Copies the speed, the patrol flag and the wait time, then replaces the waypoint list
        // with the map's points.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _movingPlatformPrefab, "InGameObjects/Map/MovingPlatform"));

        MovingPlatform movingPlatformInGameScript = newObject.GetComponent<MovingPlatform>();

        movingPlatformInGameScript.objectID = objectXML.objectID;
        movingPlatformInGameScript.movingSpeed = objectXML.movingPlatform.movingSpeed;
        movingPlatformInGameScript.patrolActive = objectXML.movingPlatform.patrolActive;
        movingPlatformInGameScript.waitTime = objectXML.movingPlatform.waitTime;

        //Añadir trayectoria de la plataforma
        movingPlatformInGameScript.positionToGo.Clear();
        // The list was cleared first, so waypoints saved on the prefab do not mix with the map's.
        // Only x and y of each XML point are kept, and z is dropped.
        foreach (Vector3XML posXML in objectXML.movingPlatform.positionsList)
        {
            //La plataforma comienza en su posicion original posicion 0.
            movingPlatformInGameScript.positionToGo.Add(new Vector2(posXML.x, posXML.y));
        }
        return newObject;
    }

    private GameObject instantiateMovingSpikedBall(ObjectXML objectXML)
    {
        // Same waypoint handling as instantiateMovingPlatform, plus facePlayer. Its prefab sits
        // directly under InGameObjects rather than under Map.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _movingSpikedBallPrefab, "InGameObjects/MovingSpikedBall"));

        MovingSpikedBall movingSpikedballInGameScript = newObject.GetComponent<MovingSpikedBall>();

        movingSpikedballInGameScript.objectID = objectXML.objectID;
        movingSpikedballInGameScript.movingSpeed = objectXML.movingSpikedBall.movingSpeed;
        movingSpikedballInGameScript.patrolActive = objectXML.movingSpikedBall.patrolActive;
        movingSpikedballInGameScript.waitTime = objectXML.movingSpikedBall.waitTime;

        movingSpikedballInGameScript.facePlayer = objectXML.movingSpikedBall.facePlayer;

        //Añadir trayectoria de la bola
        movingSpikedballInGameScript.positionToGo.Clear();
        foreach (Vector3XML posXML in objectXML.movingSpikedBall.positionsList)
        {
            movingSpikedballInGameScript.positionToGo.Add(new Vector2(posXML.x, posXML.y));
        }
        return newObject;
    }

    // ============= Mina

    private GameObject instantiateMine(ObjectXML objectXML)
    {
        // Copies the damage amount and the time to explode from the mine block. Mines are not
        // registered by ID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _minePrefab, "InGameObjects/Mine"));

        Mine mineScript = newObject.GetComponent<Mine>();
        mineScript.objectID = objectXML.objectID;
        mineScript.amountOfDamage = objectXML.mine.amountOfDamage;
        mineScript.timeToExplode = objectXML.mine.timeToExplode;

        return newObject;
    }

    // ============= Llave

    private GameObject instantiateKey(ObjectXML objectXML)
    {
        // keyType comes from the key block. Doors get a separate keyNeeded value in
        // instantiateDoor.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _keyPrefab, "InGameObjects/Key"));

        Key keyInGameScript = newObject.GetComponent<Key>();

        keyInGameScript.objectID = objectXML.objectID;
        keyInGameScript.keyType = objectXML.key.keyType;

        return newObject;
    }

    // ========================= Cristal

    private GameObject instantiateCrystal(ObjectXML objectXML)
    {
        // Only the objectID is set, so every other crystal setting keeps its prefab value.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _crystalPrefab, "InGameObjects/Crystal"));
        Crystal crystalInGameScript = newObject.GetComponent<Crystal>();
        crystalInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    // ========================= Proyectile Stopper

    private GameObject instantiateProjectileStopper(ObjectXML objectXML)
    {
        // Loads from the Projectiles folder and sets only the objectID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _projectileStopperPrefab, "InGameObjects/Projectiles/ProjectileStopper"));

        ProjectileStopper projectileStopperInGameScript = newObject.GetComponent<ProjectileStopper>();
        projectileStopperInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    /*
    ==================DECORATIONS=================
     */


    //================= CASA ==========================

    private GameObject instantiateHouse(ObjectXML objectXML)
    {
        // Most decoration helpers below follow one pattern: load the cached prefab, set only
        // objectID, and leave parenting, floor and transform to the shared setup in
        // InstantiateObjects.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _housePrefab, "InGameObjects/Decorations/House"));

        House houseInGameScript = newObject.GetComponent<House>();

        houseInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    //================= PALMERA ==========================

    private GameObject instantiatePalmTree(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _palmTreePrefab, "InGameObjects/Decorations/PalmTree"));

        PalmTree palmTreeInGameScript = newObject.GetComponent<PalmTree>();
        palmTreeInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //================= SCRUB-BROWN ==========================

    private GameObject instantiateScrubBrown(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _scrubBrownPrefab, "InGameObjects/Decorations/ScrubBrown"));

        ScrubBrown scrubBrownInGameScript = newObject.GetComponent<ScrubBrown>();

        scrubBrownInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //================= SCRUB-GREEN ==========================

    private GameObject instantiateScrubGreen(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _scrubGreenPrefab, "InGameObjects/Decorations/ScrubGreen"));

        ScrubGreen scrubGreenInGameScript = newObject.GetComponent<ScrubGreen>();

        scrubGreenInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //================= SCRUB-PURPLE ==========================

    private GameObject instantiateScrubPurple(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _scrubPurplePrefab, "InGameObjects/Decorations/ScrubPurple"));

        ScrubPurple scrubPurpleInGameScript = newObject.GetComponent<ScrubPurple>();

        scrubPurpleInGameScript.objectID = objectXML.objectID;
        return newObject;
    }


    //======================= FloatingTileShadow =============================
    private GameObject instantiateFloatingTileShadow(ObjectXML objectXML)
    {
        // The floating tile shadow comes from the Map folder, not Decorations, but otherwise
        // follows the decoration pattern.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _waterFloatingTileShadowPrefab, "InGameObjects/Map/FloatingTileShadow"));

        FloatingTileShadow floatingTileShadowInGameScript = newObject.GetComponent<FloatingTileShadow>();

        floatingTileShadowInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    //================ROCAS SOBRE EL AGUA==================
    //=============== ROCK1 ==================
    private GameObject instantiateWaterRock1(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _waterRock1Prefab, "InGameObjects/Decorations/WaterRock1"));

        WaterRock1 waterRock1InGameScript = newObject.GetComponent<WaterRock1>();

        waterRock1InGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //=============== ROCK2 ==================
    private GameObject instantiateWaterRock2(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _waterRock2Prefab, "InGameObjects/Decorations/WaterRock2"));

        WaterRock2 waterRock2InGameScript = newObject.GetComponent<WaterRock2>();

        waterRock2InGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //=============== ROCK3 ==================
    private GameObject instantiateWaterRock3(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _waterRock3Prefab, "InGameObjects/Decorations/WaterRock3"));

        WaterRock3 waterRock3InGameScript = newObject.GetComponent<WaterRock3>();

        waterRock3InGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    //================= FONDO ACUATICO ==================
    //=============== STARFISH ==================
    private GameObject instantiateStarfish(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _starFishPrefab, "InGameObjects/Decorations/StarFish"));

        StarFish starFishInGameScript = newObject.GetComponent<StarFish>();

        starFishInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //=============== SHELL1 ==================
    private GameObject instantiateShell1(ObjectXML objectXML)
    {
        // Shell1 uses the Shell component, while Shell2 and Shell3 each use their own component
        // type.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _shell1Prefab, "InGameObjects/Decorations/Shell1"));

        Shell shellInGameScript = newObject.GetComponent<Shell>();

        shellInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //=============== SHELL2 ==================
    private GameObject instantiateShell2(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _shell2Prefab, "InGameObjects/Decorations/Shell2"));

        Shell2 shell2InGameScript = newObject.GetComponent<Shell2>();

        shell2InGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    //=============== SHELL3 ==================
    private GameObject instantiateShell3(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _shell3Prefab, "InGameObjects/Decorations/Shell3"));

        Shell3 shell3InGameScript = newObject.GetComponent<Shell3>();

        shell3InGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    //=============== ROOTS ==================
    private GameObject instantiateRoots(ObjectXML objectXML)
    {
        return null;
    }

    //================== VOLCAN ==================
    private GameObject instantiateVolcan(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _volcanPrefab, "InGameObjects/Decorations/Volcan"));

        Volcan volcanInGameScript = newObject.GetComponent<Volcan>();

        volcanInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    private GameObject instantiateMapCenter(ObjectXML objectXML)
    {
        // Besides the ID, copies cameraSizeOnCenter from the map center block of the XML.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _mapCenterPrefab, "InGameObjects/MapCenter"));

        MapCenter mapCenterInGameScript = newObject.GetComponent<MapCenter>();

        mapCenterInGameScript.objectID = objectXML.objectID;
        mapCenterInGameScript.cameraSizeOnCenter = objectXML.mapCenter.cameraSizeOnCenter;
        return newObject;
    }


    //================== VOLCAN2 ==================
    private GameObject instantiateVolcan2(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _volcan2Prefab, "InGameObjects/Decorations/Volcan2"));

        Volcan2 volcan2InGameScript = newObject.GetComponent<Volcan2>();

        volcan2InGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    //================= DANGER LAVA PIT ======================
    private GameObject instantiateDangerLava(ObjectXML objectXML)
    {
        // The lava pit follows the decoration pattern with its own cached prefab field.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _dangerLavaPrefab, "InGameObjects/Decorations/DangerLava"));

        DangerLava dangerLavaInGameScript = newObject.GetComponent<DangerLava>();

        dangerLavaInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    //================= VOLCANIC TREE ======================
    private GameObject instantiateVolcanicTree(ObjectXML objectXML)
    {
        return null;
    }



    // ============= MONEDA

    private GameObject instantiateCoin(ObjectXML objectXML)
    {
        // Pickable helpers load from InGameObjects/Pickable and set only objectID. None of them is
        // registered by ID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _coinPrefab, "InGameObjects/Pickable/Coin"));
        Coin coinInGameScript = newObject.GetComponent<Coin>();
        coinInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    // =============== MONEDA ACUATICA  ======================
    private GameObject instantiateAquaticCoin(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _aquaticCoinPrefab, "InGameObjects/Pickable/AquaticCoin"));

        AquaticCoin aquaticCoinInGameScript = newObject.GetComponent<AquaticCoin>();

        aquaticCoinInGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    // =============== HANDLE  ======================
    private GameObject instantiateHandle(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _handlePrefab, "InGameObjects/Pickable/Handle"));

        Handle handleInGameScript = newObject.GetComponent<Handle>();

        handleInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    // =============== DROPPED CANNONBALL  ======================
    private GameObject instantiateDroppedCannonBall(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _droppedCannonBallPrefab, "InGameObjects/Pickable/DroppedCannonBall"));

        DroppedCannonBall droppedCannonBallScript = newObject.GetComponent<DroppedCannonBall>();

        droppedCannonBallScript.objectID = objectXML.objectID;
        return newObject;
    }

    // =============== ROPE  ======================
    private GameObject instantiateRope(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _ropePrefab, "InGameObjects/Pickable/Rope"));

        Rope ropeScript = newObject.GetComponent<Rope>();

        ropeScript.objectID = objectXML.objectID;
        return newObject;
    }

    // =============== COLLECTIBLE ======================
    private GameObject instantiateCollectible(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _collectiblePrefab, "InGameObjects/Pickable/Collectible"));

        Collectible collectibleInGameScript = newObject.GetComponent<Collectible>();

        collectibleInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    /*
     * 
     * ================== OTHER OBJECTS ====================
     * 
     */
    private GameObject instantiateCheckpoint(ObjectXML objectXML)
    {
        // Checkpoints come from the Map folder and set only objectID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _checkpointPrefab, "InGameObjects/Map/Checkpoint"));
        Checkpoint checkpointInGameScript = newObject.GetComponent<Checkpoint>();
        checkpointInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    private GameObject instantiateBoatBlocker(ObjectXML objectXML)
    {
        // The boat blocker is built like a decoration from the Map folder.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _boatBlockerPrefab, "InGameObjects/Map/BoatBlocker"));

        BoatBlocker boatBlockerInGameScript = newObject.GetComponent<BoatBlocker>();

        boatBlockerInGameScript.objectID = objectXML.objectID;
        return newObject;
    }

    private GameObject instantiateSwitch(ObjectXML objectXML)
    {
        // Interactuable helpers copy the shared highlight, scale and quick-time settings, and
        // queue themselves for linking when their XML gives a target ID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _switchPrefab, "InGameObjects/Interactuables/Switch"));

        Switch switchInGameScript = newObject.GetComponent<Switch>();

        switchInGameScript.objectID = objectXML.objectID;
        switchInGameScript.remotelyActivated = objectXML.switchObject.remotelyActivated;
        switchInGameScript.scaleSpeed = objectXML.switchObject.scaleSpeed;
        switchInGameScript.highlightOnlyY = objectXML.switchObject.highlightOnlyY;
        switchInGameScript.scaleMultiplier = objectXML.switchObject.scaleMultiplier;
        switchInGameScript.quickTimeEvent = objectXML.switchObject.quickTimeEvent;
        if (objectXML.switchObject.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(switchInGameScript);
            switchInGameScript.objectToActivateID = objectXML.switchObject.objectToActivateID;
        }

        return newObject;
    }

    private GameObject instantiateBreakableWall(ObjectXML objectXML)
    {
        // Same settings as instantiateSwitch, read from the breakableWall block.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _breakableWallPrefab, "InGameObjects/Interactuables/BreakableWall"));

        BreakableWall breakableWallInGameScript = newObject.GetComponent<BreakableWall>();

        breakableWallInGameScript.objectID = objectXML.objectID;
        breakableWallInGameScript.remotelyActivated = objectXML.breakableWall.remotelyActivated;
        breakableWallInGameScript.scaleSpeed = objectXML.breakableWall.scaleSpeed;
        breakableWallInGameScript.highlightOnlyY = objectXML.breakableWall.highlightOnlyY;
        breakableWallInGameScript.scaleMultiplier = objectXML.breakableWall.scaleMultiplier;
        breakableWallInGameScript.quickTimeEvent = objectXML.breakableWall.quickTimeEvent;
        if (objectXML.breakableWall.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(breakableWallInGameScript);
            breakableWallInGameScript.objectToActivateID = objectXML.breakableWall.objectToActivateID;
        }

        return newObject;
    }

    private GameObject instantiateDoor(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _doorPrefab, "InGameObjects/Interactuables/Door"));

        Door doorInGameScript = newObject.GetComponent<Door>();

        doorInGameScript.objectID = objectXML.objectID;
        doorInGameScript.scaleSpeed = objectXML.door.scaleSpeed;
        doorInGameScript.remotelyActivated = objectXML.door.remotelyActivated;
        doorInGameScript.highlightOnlyY = objectXML.door.highlightOnlyY;
        doorInGameScript.scaleMultiplier = objectXML.door.scaleMultiplier;
        // The door's neededKey is read from the keyNeeded field of the door block.
        doorInGameScript.neededKey = objectXML.door.keyNeeded;
        doorInGameScript.quickTimeEvent = objectXML.door.quickTimeEvent;
        if (objectXML.door.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(doorInGameScript);
            doorInGameScript.objectToActivateID = objectXML.door.objectToActivateID;
        }
        return newObject;
    }

    private GameObject instantiateBarrier(ObjectXML objectXML)
    {
        // Same settings as the other interactuables, read from the barrier block.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _barrierPrefab, "InGameObjects/Interactuables/Barrier"));

        Barrier barrierInGameScript = newObject.GetComponent<Barrier>();
        barrierInGameScript.objectID = objectXML.objectID;
        barrierInGameScript.highlightOnlyY = objectXML.barrier.highlightOnlyY;
        barrierInGameScript.scaleSpeed = objectXML.barrier.scaleSpeed;
        barrierInGameScript.remotelyActivated = objectXML.barrier.remotelyActivated;
        barrierInGameScript.scaleMultiplier = objectXML.barrier.scaleMultiplier;
        barrierInGameScript.quickTimeEvent = objectXML.barrier.quickTimeEvent;
        if (objectXML.barrier.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(barrierInGameScript);
            barrierInGameScript.objectToActivateID = objectXML.barrier.objectToActivateID;
        }

        return newObject;
    }

    private GameObject instantiateCarnivorousPlant(ObjectXML objectXML)
    {
        // This helper copies damage and the shared scale, highlight and quick-time values, but it
        // sets no remote-activation flag.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _carnivorousPlantPrefab, "InGameObjects/Interactuables/CarnivorousPlant"));

        CarnivorousPlant carnivorousPlantInGameScript = newObject.GetComponent<CarnivorousPlant>();

        carnivorousPlantInGameScript.objectID = objectXML.objectID;
        carnivorousPlantInGameScript.amountOfDamage = objectXML.carnivorousPlant.amountOfDamage;
        carnivorousPlantInGameScript.scaleSpeed = objectXML.carnivorousPlant.scaleSpeed;
        carnivorousPlantInGameScript.highlightOnlyY = objectXML.carnivorousPlant.highlightOnlyY;
        carnivorousPlantInGameScript.scaleMultiplier = objectXML.carnivorousPlant.scaleMultiplier;
        carnivorousPlantInGameScript.quickTimeEvent = objectXML.carnivorousPlant.quickTimeEvent;
        if (objectXML.carnivorousPlant.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(carnivorousPlantInGameScript);
            carnivorousPlantInGameScript.objectToActivateID = objectXML.carnivorousPlant.objectToActivateID;
        }
        return newObject;
    }

    private GameObject instantiateManivela(ObjectXML objectXML)
    {
        // Same pattern as instantiateBarrier, reading the manivela block.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _manivelaPrefab, "InGameObjects/Interactuables/Manivela"));

        Manivela manivelaInGameScript = newObject.GetComponent<Manivela>();

        manivelaInGameScript.objectID = objectXML.objectID;
        manivelaInGameScript.highlightOnlyY = objectXML.manivela.highlightOnlyY;
        manivelaInGameScript.scaleSpeed = objectXML.manivela.scaleSpeed;
        manivelaInGameScript.remotelyActivated = objectXML.manivela.remotelyActivated;
        manivelaInGameScript.scaleMultiplier = objectXML.manivela.scaleMultiplier;
        manivelaInGameScript.quickTimeEvent = objectXML.manivela.quickTimeEvent;
        if (objectXML.manivela.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(manivelaInGameScript);
            manivelaInGameScript.objectToActivateID = objectXML.manivela.objectToActivateID;
        }
        return newObject;
    }

    private GameObject instantiateThrowStone(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _throwStonesPrefab, "InGameObjects/Interactuables/ThrowStones"));

        // The ThrowStones prefab carries a Stones component. Three height values are copied on top
        // of the shared settings, with obstaclesHeight in the XML going to obstacleHeight.
        Stones throwStonesInGameScript = newObject.GetComponent<Stones>();

        throwStonesInGameScript.objectID = objectXML.objectID;
        throwStonesInGameScript.highlightOnlyY = objectXML.throwStones.highlightOnlyY;
        throwStonesInGameScript.scaleSpeed = objectXML.throwStones.scaleSpeed;
        throwStonesInGameScript.remotelyActivated = objectXML.throwStones.remotelyActivated;
        throwStonesInGameScript.scaleMultiplier = objectXML.throwStones.scaleMultiplier;
        throwStonesInGameScript.quickTimeEvent = objectXML.throwStones.quickTimeEvent;
        throwStonesInGameScript.playerHeight = objectXML.throwStones.playerHeight;
        throwStonesInGameScript.plantHeight = objectXML.throwStones.plantHeight;
        throwStonesInGameScript.obstacleHeight = objectXML.throwStones.obstaclesHeight;
        if (objectXML.throwStones.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(throwStonesInGameScript);
            throwStonesInGameScript.objectToActivateID = objectXML.throwStones.objectToActivateID;
        }
        return newObject;
    }

    private GameObject instantiateUsableCannon(ObjectXML objectXML)
    {
        // Same pattern as the other interactuables, reading the usableCannon block.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _usableCannonPrefab, "InGameObjects/Interactuables/UsableCannon"));

        UsableCannon usableCannonInGameScript = newObject.GetComponent<UsableCannon>();

        usableCannonInGameScript.objectID = objectXML.objectID;
        usableCannonInGameScript.highlightOnlyY = objectXML.usableCannon.highlightOnlyY;
        usableCannonInGameScript.scaleSpeed = objectXML.usableCannon.scaleSpeed;
        usableCannonInGameScript.remotelyActivated = objectXML.usableCannon.remotelyActivated;
        usableCannonInGameScript.scaleMultiplier = objectXML.usableCannon.scaleMultiplier;
        usableCannonInGameScript.quickTimeEvent = objectXML.usableCannon.quickTimeEvent;
        if (objectXML.usableCannon.objectToActivateID != 0)
        {
            objectThatActivateOthers.Add(usableCannonInGameScript);
            usableCannonInGameScript.objectToActivateID = objectXML.usableCannon.objectToActivateID;
        }
        return newObject;
    }

    private GameObject instantiateBoat(ObjectXML objectXML)
    {
        // Sets only objectID and quickTimeEvent. It is called from the first pass of
        // InstantiateObjects, before any other object.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _boatPrefab, "InGameObjects/Map/Boat"));

        Boat boatInGameScript = newObject.GetComponent<Boat>();

        boatInGameScript.objectID = objectXML.objectID;
        boatInGameScript.quickTimeEvent = objectXML.boat.quickTimeEvent;
        return newObject;
    }

    private GameObject instantiateBox(ObjectXML objectXML)
    {
        // Box, vase and barrel set coin counts and interaction settings but never queue a target,
        // and InstantiateObjects does not register them by ID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _boxPrefab, "InGameObjects/Interactuables/Box"));

        Box boxInGameScript = newObject.GetComponent<Box>();

        boxInGameScript.objectID = objectXML.objectID;
        boxInGameScript.numberOfCoins = objectXML.box.numberOfCoins;
        boxInGameScript.scaleSpeed = objectXML.box.scaleSpeed;
        boxInGameScript.highlightOnlyY = objectXML.box.highlightOnlyY;
        boxInGameScript.scaleMultiplier = objectXML.box.scaleMultiplier;
        boxInGameScript.quickTimeEvent = objectXML.box.quickTimeEvent;

        return newObject;
    }

    private GameObject instantiateVase(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _vasePrefab, "InGameObjects/Interactuables/Vase"));

        Vase vaseInGameScript = newObject.GetComponent<Vase>();

        vaseInGameScript.objectID = objectXML.objectID;
        vaseInGameScript.numberOfCoins = objectXML.vase.numberOfCoins;
        // Unlike box and barrel, the vase also copies dropCollectible.
        vaseInGameScript.dropCollectible = objectXML.vase.dropCollectible;
        vaseInGameScript.scaleSpeed = objectXML.vase.scaleSpeed;
        vaseInGameScript.highlightOnlyY = objectXML.vase.highlightOnlyY;
        vaseInGameScript.scaleMultiplier = objectXML.vase.scaleMultiplier;
        vaseInGameScript.quickTimeEvent = objectXML.vase.quickTimeEvent;

        return newObject;
    }

    private GameObject instantiateBombardmentZone(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _bombardmentZonePrefab, "InGameObjects/Map/BombardmentZone/BombardmentZone"));

        BombardmentZone bombardmentZoneInGameScript = newObject.GetComponent<BombardmentZone>();

        // After the ID is set, the activation-range child's local transform is replaced from XML.
        // The zone's own transform is set later by the shared setup.
        bombardmentZoneInGameScript.objectID = objectXML.objectID;
        //Lo hacemos parametrizable por si queremos cambiar la posición.
        setNewObjectTransform(bombardmentZoneInGameScript.activationRangeGO, objectXML.bombardmentZone.activationRangeTransform);
        return newObject;
    }

    private GameObject instantiateBombardmentPoint(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _bombardmentPointPrefab, "InGameObjects/Map/BombardmentZone/BombardmentPoint"));

        BombardmentPoint bombardmentPointInGameScript = newObject.GetComponent<BombardmentPoint>();

        bombardmentPointInGameScript.objectID = objectXML.objectID;
        // Copies the drop frequency, the explode delay and the start delay from the bombardment
        // point block.
        bombardmentPointInGameScript.bombDropFrecuency = objectXML.bombardmentPoint.bombDropFrecuency;
        bombardmentPointInGameScript.bombExplodeDelay = objectXML.bombardmentPoint.bombExplodeDelay;
        bombardmentPointInGameScript.startDelay = objectXML.bombardmentPoint.startDelay;
        return newObject;
    }

    private GameObject instantiateBarrel(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _barrelPrefab, "InGameObjects/Interactuables/Barrel"));
        Barrel barrelInGameScript = newObject.GetComponent<Barrel>();

        barrelInGameScript.objectID = objectXML.objectID;
        barrelInGameScript.numberOfCoins = objectXML.barrel.numberOfCoins;
        barrelInGameScript.scaleSpeed = objectXML.barrel.scaleSpeed;
        barrelInGameScript.highlightOnlyY = objectXML.barrel.highlightOnlyY;
        barrelInGameScript.scaleMultiplier = objectXML.barrel.scaleMultiplier;
        barrelInGameScript.quickTimeEvent = objectXML.barrel.quickTimeEvent;
        return newObject;
    }
    /// <summary>
    /// Builds a cannon group with one child cannon per XML entry. The activation range gets its
    /// local position and circle radius from XML. Each cannon is then instantiated, added to
    /// cannonList, parented under the group's Cannons child, placed from its XML transform, and
    /// given facing, delay, floor, fire intervals and projectile.
    /// </summary>
    private GameObject instantiateCannonGroup(ObjectXML objectXML)
    {
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _cannonGroupPrefab, "InGameObjects/Cannons/CannonGroup"));

        CannonGroup cannonGroupScript = newObject.GetComponent<CannonGroup>();

        //Rango del cañon
        cannonGroupScript.objectID = objectXML.objectID;
        Vector3XML newVector = objectXML.cannonGroup.activationRangePosition;
        cannonGroupScript.activationRangeTransform.localPosition = new Vector3(newVector.x, newVector.y, newVector.z);


        // The activation range object must carry a CircleCollider2D, because its radius is set
        // from activationColliderRadius.
        cannonGroupScript.activationRangeTransform.GetComponent<CircleCollider2D>().radius = objectXML.cannonGroup.activationColliderRadius;

        // The cannon prefab is cached like LoadPrefab's prefabs. When it is missing, this helper
        // logs and returns null before building any cannon.
        if (_cannonPrefab == null)
        {
            _cannonPrefab = Resources.Load("InGameObjects/Cannons/Cannon", typeof(GameObject)) as GameObject;
            if (!_cannonPrefab)
            {
                Debug.Log("There is not a prefab called Cannon in the resources folder specifically ");
                return null;
            }
        }

        foreach (ObjectsTypeXML.CannonXML cannon in objectXML.cannonGroup.cannonsXMLList)
        {
            GameObject cannonInGame = InstantiatePrefab(_cannonPrefab);
            cannonGroupScript.cannonList.Add(cannonInGame.GetComponent<Cannon>());
            // Transform.Find looks for a direct child named Cannons; if none exists it returns
            // null, and the cannon is left at the scene root. Parenting comes before
            // setNewObjectTransform, so the cannon's XML transform is local to that parent.
            cannonInGame.transform.parent = cannonGroupScript.transform.Find("Cannons");
            //asignamos parametros del cañon del XML
            setNewObjectTransform(cannonInGame, cannon.transform);
            Cannon cannonInGameScript = cannonInGame.GetComponent<Cannon>();
            cannonInGameScript.facing = cannon.facing;
            cannonInGameScript.delayToFire = cannon.delayToFire;
            // Each cannon takes the floor from its group's XML entry.
            cannonInGameScript.floor = objectXML.floor;
            // The prefab's intervals are cleared so only the map's remain, in XML order. Two XML
            // entries produce two CannonFireInterval values, built from projectileSpeed and
            // cooldownForNextFire.
            cannonInGameScript.fireIntervals.Clear();
            foreach (FireIntervalXML fire in cannon.fireIntervalXMLList)
            {
                cannonInGameScript.fireIntervals.Add(
                    new Cannon.CannonFireInterval(fire.projectileSpeed, fire.cooldownForNextFire)
                );
            }
            //A futuro si se añaden más tipos de cañon lo indicamos aquí
            if (cannon.projectile == Projectile.ProjectileType.CANNON_BALL)
            {
                // Only CANNON_BALL is handled. Its prefab is cached in _cannonBallPrefab after the
                // first load.
                if (_cannonBallPrefab == null)
                {
                    _cannonBallPrefab = Resources.Load("InGameObjects/Projectiles/CannonBall", typeof(GameObject)) as GameObject;
                    if (!_cannonBallPrefab)
                    {
                        Debug.Log("There is not a prefab called Projectiles/CannonBall in the resources folder specifically ");
                        return null;
                    }
                }
                // The cannon receives the Projectile component of the prefab asset itself, not of
                // an instance in the scene.
                cannonInGameScript.projectile = _cannonBallPrefab.GetComponent<Projectile>();
            }
            else
            {
                // Any other projectile type logs and returns null from the helper, and cannons
                // built for earlier entries stay under the group.
                Debug.Log("There is no a projectile type " + cannon.projectile);
                return null;
            }
        }

        return newObject;
    }



    private GameObject instantiateInitialHelpMove(ObjectXML objectXML)
    {
        // Initial-help helpers load from InGameObjects/InitialHelp and set only objectID. Of the
        // four, only the break help is registered as a target.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _initialHelpMovePrefab, "InGameObjects/InitialHelp/InitialHelpMove"));

        InitialHelpMove inGameScript = newObject.GetComponent<InitialHelpMove>();

        inGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    private GameObject instantiateInitialHelpBreak(ObjectXML objectXML)
    {
        // Same pattern as the move help, but InstantiateObjects also registers this one by ID.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _initialHelpBreakPrefab, "InGameObjects/InitialHelp/InitialHelpBreak"));

        InitialHelpBreak inGameScript = newObject.GetComponent<InitialHelpBreak>();

        inGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    private GameObject instantiateInitialHelpJump(ObjectXML objectXML)
    {
        // Same pattern as the move help, with no registration.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _initialHelpJumpPrefab, "InGameObjects/InitialHelp/InitialHelpJump"));

        InitialHelpJump inGameScript = newObject.GetComponent<InitialHelpJump>();

        inGameScript.objectID = objectXML.objectID;
        return newObject;
    }
    private GameObject instantiateInitialHelpOldman(ObjectXML objectXML)
    {
        // Same pattern, using its own cached prefab field, _helpOldmanPrefab.
        GameObject newObject = InstantiatePrefab(LoadPrefab(ref _helpOldmanPrefab, "InGameObjects/InitialHelp/InitialHelpOldman"));

        InitialHelpOldman inGameScript = newObject.GetComponent<InitialHelpOldman>();

        inGameScript.objectID = objectXML.objectID;
        return newObject;
    }
}
