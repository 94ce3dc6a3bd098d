using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that holds the level and puzzle selection between scenes and hands saved
/// progress queries to DataManager.
/// </summary>
public class GameManager : MonoBehaviour
{
    static private GameManager s_gameManager = null;
    private static bool created = false;

    public GameObject albumPrefab;

    [HideInInspector]
    public bool showGiveGemCinematic = false;
    public bool isInInitialGameFlowTutorial = false;

    [Tooltip("Se usa para el reseteo y para el editor de playerprefs")]
    public ListOfAllLevelSO listOfAllLevel;

    [Header("Maps")]
    public LevelSO currentLevelSO;
    string currentLevelContainerName;

    [Header("Math")]
    public MathSettingsSO _mathGameFromMenu;
    string currentPuzzleContainerName;

    [HideInInspector]
    public int coinsGatheredFromFinishedLevel = 0;

    [HideInInspector]
    public int spyglassesGatheredFromFinishedPuzzle = 0;

    public static GameManager Instance
    {
        get { return s_gameManager; }
    }

    void Awake()
    {
        // A static flag rather than the instance check, so a second copy arriving with a reloaded
        // scene destroys itself and the first one stays.
        if (!created)
        {
            //Guardar el singleton
            s_gameManager = this;
            //Evitar que se destruya
            DontDestroyOnLoad(this.gameObject);
            created = true; //Indicar que ya se ha creado el singleton, solo se puede crear una instancia de este GameManager
        }
        else
        {
            //Si GameManager ya se ha creado antes, destruyelo
            Destroy(this.gameObject);
        }
    }


    void Start()
    {
        if (SceneManager.GetActiveScene().name == "company")
        {
            // The splash scene waits one second before the menu loads.
            Invoke("loadMenuScene", 1f);
        }
    }



    public void GoToLevel(LevelContainer levelContainer)
    {
        // Saved before the scene change so the menu can restore the last level played.
        DataManager.LastLevelPlayed = levelContainer.name;
        currentLevelSO = levelContainer.level;
        currentLevelContainerName = levelContainer.name;

        // The level scene loads only after the curtains close, through the callback.
        CurtainsManager.Instance.ActivateCurtainsWithSceneAndDo(loadLevelScene);
    }

    public void GoToMathPuzzle (MathGameFromMenu mathGame)
    {
        _mathGameFromMenu = mathGame._mathSettings;
        currentPuzzleContainerName = mathGame.name;
        spyglassesGatheredFromFinishedPuzzle = 0;

        CurtainsManager.Instance.ActivateCurtainsAndDo(loadMathPuzzle);
    }

    private void loadLevelScene() {
        SceneManager.LoadScene("LevelScene");
    }

    private void loadMathPuzzle()
    {
        SceneManager.LoadScene("MathPuzzle");
    }

    public void loadMenuScene ()
    {
        SceneManager.LoadScene("Menu");
        // Curtains open straight away; LoadScene finishes the load on the next frame.
        CurtainsManager.Instance.OpenCurtains();
    }

    public void loadMenuSceneFromFinishedLevel()
    {
        SceneManager.LoadScene("Menu");

        StartCoroutine(waitForMenuToLoadAndOpen() );
    }

    public void loadMenuSceneFromFinishedPuzzle()
    {
        SceneManager.LoadScene("Menu");

        StartCoroutine(waitForMenuToLoadAndGiveSpyglasses());
    }

    IEnumerator waitForMenuToLoadAndOpen ()
    {
        // Fixed two-second wait for the menu scene to finish loading before MenuUIManager.Instance
        // is used.
        yield return new WaitForSeconds(2f);

        CurtainsManager.Instance.OpenCurtains();

        MenuUIManager.Instance.finishedLevelMenuCinematic(currentLevelContainerName, coinsGatheredFromFinishedLevel);
    }

    IEnumerator waitForMenuToLoadAndGiveSpyglasses()
    {
        yield return new WaitForSeconds(2f);

        CurtainsManager.Instance.OpenCurtains();

        MenuUIManager.Instance.finishedPuzzleMenuCinematic(currentPuzzleContainerName, spyglassesGatheredFromFinishedPuzzle);
    }

    public void addSpyglass(int amountToAdd = 1)
    {
        // Goes through DataManager each time, so the total is saved with its check at once;
        // nothing here stops the count going below zero.
        DataManager.Spyglass += amountToAdd;
        MenuUIManager.Instance.updateSpyglassText();
    }

    public void substractSpyglass(int amountTosubstract = 1)
    {
        DataManager.Spyglass -= amountTosubstract;
        MenuUIManager.Instance.updateSpyglassText();
    }

    public bool isFirtTimeQTEManivela()
    {
        return DataManager.FirstTimeQTEManivela;
    }

    public bool setFirtTimeQTEManivela(bool status)
    {
        return DataManager.FirstTimeQTEManivela = status;
    }

    public int getCurrentSpyglass()
    {
        return DataManager.Spyglass;
    }
    public int getCurrentCoins()
    {
        return DataManager.Coins;
    }
    //LEVELS
    public bool IsLevelBlocked(LevelSO levelSO)
    {
        return DataManager.GetLevelBlockedStatus(levelSO.name);
    }
    public void UnlockLevel(LevelSO levelSO)
    {
        DataManager.SetLevelBlockedStatus(levelSO.name, false);
    }

    public bool IsLevelPlayable(LevelSO levelSO)
    {
        return DataManager.GetLevelPlayableStatus(levelSO.name);
    }
    public void makeLevelPlayable(LevelSO levelSO)
    {
        DataManager.SetLevelPlayableStatus(levelSO.name, true);
    }

    //GEMS
    public bool IsGemUnlocked(GemSO gemSO)
    {
        return DataManager.GetGemStatus(gemSO.name);
    }
    public void UnlockThisGem(GemSO gemSO)
    {
        DataManager.SetGemStatus(gemSO.name, true);
    }


    //COLLECTIBLES
    public bool IsCollectibleUnlocked(CollectibleSO collectibleSO)
    {
        return DataManager.GetCollectibleStatus(collectibleSO.name);
    }
    public void UnlockThisCollectible(CollectibleSO collectibleSO)
    {
        DataManager.SetCollectibleStatus(collectibleSO.name, true);
    }
}
