using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The island map's screens: spyglass counter, collectible zoom, full version screen, the camera
/// zoom into an island and the rewards shown when coming back from a level or a maths zone.
/// </summary>
public class MenuUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken MenuUIManager is the one reached through Instance.
    /// </summary>
    static private MenuUIManager s_menuUIManager = null;

    public static MenuUIManager Instance
    {
        get { return s_menuUIManager; }
    }

    [HeaderAttribute("Spyglasses")]
    public Text spyglassText;

    [HeaderAttribute("Collectibles")]
    public CollectibleAlbum collectibleAlbum;
    public GameObject zoomScreenGO;
    public SpriteRenderer zoomPlacardSprite;
    public EasyFontTextMesh zoomCollectibleType;
    public EasyFontTextMesh zoomCollectibleName;

    [HeaderAttribute("Gems")]
    public List<GemStone> gemStones;

    [HeaderAttribute("Screens")]
    public GameObject fullVersionScreenGO;
    public Animator mathzoneTabAnimator;

    [HeaderAttribute("Island zoom")]
    public float zoomSeconds = 1f;
    public float zoomedOrthographicSize = 2f;
    public float boughtAnimationSeconds = 1f;

    bool menuInputBlocked = false;

    void Awake()
    {
        s_menuUIManager = this;
    }

    void Start()
    {
        updateSpyglassText();
    }

    public void toogleBlockMenuInput(bool status)
    {
        menuInputBlocked = status;
    }

    public bool isMenuInputBlocked()
    {
        return menuInputBlocked;
    }

    public void updateSpyglassText()
    {
        spyglassText.text = string.Empty + DataManager.Spyglass;
    }

    public void ButtonOpenFullVersion()
    {
        fullVersionScreenGO.SetActive(true);
    }

    public void highlightMathzoneTab()
    {
        // Restarts from time 0 on the default layer, so a repeated highlight plays again from the
        // start.
        mathzoneTabAnimator.Play("Highlight", -1, 0f);
    }

    /// <summary>
    /// Only a found collectible is zoomed.
    /// </summary>
    public void openCollectibleZoom(CollectibleContainer container)
    {
        if (!GameManager.Instance.IsCollectibleUnlocked(container.collectible))
        {
            return;
        }
        zoomPlacardSprite.sprite = container.placardSprite.sprite;
        zoomCollectibleType.Text = container.collectibleType.Text;
        zoomCollectibleName.Text = container.collectibleName.Text;
        zoomScreenGO.SetActive(true);
    }

    public void zoomCameraToIsland(LevelContainer island)
    {
        // Taps stay blocked for the zoom; nothing in this class clears the block afterwards.
        toogleBlockMenuInput(true);
        StartCoroutine(ZoomCameraAndGoToLevel(island));
    }

    IEnumerator ZoomCameraAndGoToLevel(LevelContainer island)
    {
        Camera mainCamera = Camera.main;
        Vector3 startPosition = mainCamera.transform.position;
        Vector3 endPosition = new Vector3(island.transform.position.x, island.transform.position.y, startPosition.z);
        float startSize = mainCamera.orthographicSize;
        float progress = 0;
        while (progress < 1)
        {
            // Clamped to 1 so the camera ends exactly over the island. With zoomSeconds = 1 the
            // zoom lasts about one second.
            progress = Mathf.Min(1, progress + Time.deltaTime / zoomSeconds);
            mainCamera.transform.position = Vector3.Lerp(startPosition, endPosition, EffectSteps.SmootherStep(progress));
            // Position and size use the same curve and progress, so both arrive together.
            mainCamera.orthographicSize = Mathf.Lerp(startSize, zoomedOrthographicSize, EffectSteps.SmootherStep(progress));
            yield return null;
        }
        GameManager.Instance.GoToLevel(island);
    }

    /// <summary>
    /// Called before the island is made playable, so its look is refreshed once the animation ends.
    /// </summary>
    public void showIslandBoughtAnimation(LevelContainer island)
    {
        StartCoroutine(IslandBought(island));
    }

    IEnumerator IslandBought(LevelContainer island)
    {
        island.precioAnimator.Play("Bought", -1, 0f);
        yield return new WaitForSeconds(boughtAnimationSeconds);
        // Refreshed only after the animation, so the price shows until it has played.
        island.updateLevelUI();
    }

    /// <summary>
    /// Back from a won level: its gem shows won, its neighbours unlock, a full gem stone turns
    /// green, its collectible shows in the album, and the coins are added.
    /// </summary>
    public void finishedLevelMenuCinematic(string levelContainerName, int coins)
    {
        // The coins are added before the lookup, so they count even when no island matches.
        DataManager.Coins += coins;

        LevelContainer island = null;
        foreach (LevelContainer levelContainer in FindObjectsOfType<LevelContainer>())
        {
            // If several islands share the name, the last one found is used.
            if (levelContainer.name == levelContainerName)
            {
                island = levelContainer;
            }
        }
        if (island == null)
        {
            return;
        }

        island.updateLevelUI();
        foreach (LevelContainer nextIsland in island.islandsToUnlock)
        {
            GameManager.Instance.UnlockLevel(nextIsland.level);
            nextIsland.updateLevelUI();
        }

        foreach (GemStone gemStone in gemStones)
        {
            // Only the stone holding this level's gem is checked, and it turns green only when
            // full.
            if (gemStone.gemContainerList.Exists(gemContainer => gemContainer.gem == island.level.gemForThisLevel) && gemStone.checkIsStoneIsFull())
            {
                gemStone.convertStoneToFull();
            }
        }

        // Also true when the collectible was found on an earlier run, so the album intro plays
        // again.
        if (GameManager.Instance.IsCollectibleUnlocked(island.level.collectibleForThisLevel))
        {
            collectibleAlbum.gameObject.SetActive(true);
            collectibleAlbum.introAlbum(island.level.collectibleForThisLevel);
        }
    }

    public void finishedPuzzleMenuCinematic(string mathGameName, int spyglasses)
    {
        GameManager.Instance.addSpyglass(spyglasses);
    }
}
