using UnityEngine;

/// <summary>
/// "MathPuzzle", the maths zone's timed round: the operation A op B = C and its holes, two rows of
/// tile places, the tile prefab, timer, score, exit button and pause menu, with their clips.
/// </summary>
public static partial class Scenes
{
    // The board's own layers: tiles are grabbed on one, dropped into the holes of the other.
    const int MathTilesLayer = 14, MathHolesLayer = 15;

    static partial void RegisterMath()
    {
        Engine.RegisterScene("MathPuzzle", BuildMathPuzzle);

        // Entered from the menu, the board's intro sets the round up, then deals the tiles.
        Animator.AddClip("MathManager/Intro", (1f, "InitializeFromAnimation"), (2f, "StartGame"));
        // EndGame has already scored the round; the win screen waits for the exit button.
        Animator.AddClip("MathManager/MathWinScreen");
    }

    static void BuildMathPuzzle()
    {
        Build.MainCamera();

        GameObject managerGO = Build.Obj("MathManager");
        Build.Anim(managerGO, "MathManager", "Intro");
        MathManager manager = MathBoard(managerGO, null, MathTilesLayer, MathHolesLayer);
        MathInput input = managerGO.GetComponent<MathInput>();
        input.buttonsMask = 1 << Build.ButtonsLayer;

        GameObject exit = Build.Obj("Exit", null, 7, 4);
        Build.Box(exit, Build.ButtonsLayer, 1, 1);
        input.exitButton = exit.AddComponent<MathButton>();

        manager._mathTimer = Build.Obj("Timer", null, -6, 4).AddComponent<MathTimer>();
        Build.Mesh("Seconds", manager._mathTimer.transform, "");
        manager.premiosCatalejosText = Build.Obj("SpyglassPrize", null, 4, 4).AddComponent<EasyFontTextMesh>();

        manager.pauseMenu = Build.Obj("PauseMenu", null, 0, 0, false);
        Build.Button("Resume", manager.pauseMenu.transform, manager.unPauseMathGame);
        Build.Button("ExitPuzzle", manager.pauseMenu.transform, manager.exitByPauseMenu);
        Build.Button("Pause", null, manager.pauseMathGame);
    }

    /// <summary>
    /// The board a MathManager plays on, the maths zone's and a sage's in a level: the operation
    /// A op B = C and its holes, the tile prefab, two rows of four places, the cursor, the operation's
    /// name and the scoreboard, under parent (a sage's board moves with its manager to the camera);
    /// tiles are grabbed on one layer, dropped into the holes of the other.
    /// </summary>
    static MathManager MathBoard(GameObject managerGO, Transform parent, int tilesLayer, int holesLayer)
    {
        // A op B = C: the three holes are the MathHole children, in order.
        GameObject operationGO = Build.Obj("Operation", parent, 0, 2);
        for (int i = 0; i < 3; i++)
        {
            GameObject hole = Build.Obj("Hole" + "ABC"[i], operationGO.transform, -4 + 4 * i, 0);
            Build.Box(hole, holesLayer, 2, 2);
            hole.AddComponent<MathHole>();
        }
        MathOperation operation = operationGO.AddComponent<MathOperation>();
        operation.operationSign = Build.Obj("OperationSign", operationGO.transform, -2, 0).AddComponent<EasyFontTextMesh>();
        operation.comparisonSign = Build.Obj("ComparisonSign", operationGO.transform, 2, 0).AddComponent<EasyFontTextMesh>();

        GameObject tilePrefab = Engine.NewPrefab("Tile");
        Build.Box(tilePrefab, tilesLayer, 1.8f, 1.8f);
        MathTile tile = tilePrefab.AddComponent<MathTile>();
        tile.holesMask = 1 << holesLayer;
        tile.valueText = Build.Mesh("Value", tilePrefab.transform, "");
        tile.goldGO = Build.Obj("Gold", tilePrefab.transform);
        tile.diamondGO = Build.Obj("Diamond", tilePrefab.transform);
        tile.clockGO = Build.Obj("Clock", tilePrefab.transform);

        MathInput input = managerGO.AddComponent<MathInput>();
        MathManager manager = managerGO.AddComponent<MathManager>();
        managerGO.AddComponent<MathLevelSystemManager>();
        manager.tilePrefab = tilePrefab;

        // Two rows of four places, at whole points: Place1..4 at y -1, Place5..8 at y -4.
        input.firstRowPlaces = MathPlaces(parent, 1, -1);
        input.secondRowPlaces = MathPlaces(parent, 5, -4);
        input.cursor = Build.Obj("Cursor", parent, 0, 0, false);
        input.tilesMask = 1 << tilesLayer;

        manager._operationName = Build.Mesh("OperationName", parent, "Addition", true).GetComponent<Localizator>();
        manager._operationName.transform.localPosition = new Vector3(-2, 4, 0);
        manager._mathScoreboard = Build.Obj("Scoreboard", parent, 2, 4).AddComponent<MathScoreboard>();
        Build.Mesh("Score", manager._mathScoreboard.transform, "");
        return manager;
    }

    static MathTilePlace[] MathPlaces(Transform parent, int first, float y)
    {
        MathTilePlace[] places = new MathTilePlace[4];
        for (int i = 0; i < places.Length; i++)
        {
            places[i] = Build.Obj("Place" + (first + i), parent, -6 + 4 * i, y).AddComponent<MathTilePlace>();
        }
        return places;
    }
}
