/*
 * Drives one island on the level map. Its fog, price tag, chest, challenge indicator and route
 * lines show whether the level is blocked, unlocked but not bought, or playable, and whether the
 * full version is owned. OnEnable unlocks the first level and, when this level's gem is held,
 * unlocks the islands that follow, then refreshes the UI. ButtonLevelPressed either opens the
 * full-version offer, starts loading a playable level, or buys an unlocked level with spyglasses.
 * Progress is read and changed only through GameManager and DataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelContainer : MonoBehaviour
{
    [HeaderAttribute("Level")]
    public bool isTheFirstLevel;
    public LevelSO level;
    public Text levelName;

    [HeaderAttribute("Next Islands")]
    public MapRouteSprite mapRouteScript;
    public MapRouteSprite mapRouteScriptAlternate;
    public List<LevelContainer> islandsToUnlock;

    [HeaderAttribute("Previous islands(used if multipler route to this island)")]
    public LevelContainer previousIslandNormal;
    public LevelContainer previousIslandAlternate;

    [HeaderAttribute("Chest/Gem")]
    public GameObject chestGO;
    public Animator chestAnimator;

    [HeaderAttribute("Precio")]
    public GameObject priceGO;
    public Text priceNumberText;
    public Animator precioAnimator;

    [HeaderAttribute("Niebla")]
    public GameObject nieblaGO;
    public Animator nieblaAnimator;

    [HeaderAttribute("Challenge")]
    public GameObject challengeGO;
    /// <summary>
    /// Found by child name under challengeGO the first time a playable island is shown, and cached
    /// after that.
    /// </summary>
    UnityEngine.UI.Image challengeIndicatorImage;
    public Text challengeResultText;

    [HeaderAttribute("Premiun")]
    public GameObject fullVersionGO;


    /// <summary>
    /// Cleared only when the unlock pass actually runs, so a blocked menu or the tutorial delays
    /// that pass to a later enable.
    /// </summary>
    bool checkForUnlockLevelsOneTime = true;

    /// <summary>
    /// White at half alpha, used to dim the challenge indicator while the collectible is missing.
    /// </summary>
    static Color transparentColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    void OnEnable()
    {
        // A container without a LevelSO hides itself and skips all other logic.
        if(level == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if (isTheFirstLevel == true)
        {
            // Runs on every enable of the first island: it is unlocked and made playable, and no
            // spyglasses are taken here.
            GameManager.Instance.UnlockLevel(level);
            GameManager.Instance.makeLevelPlayable(level);
        }

        if(MenuUIManager.Instance.isMenuInputBlocked() == false && checkForUnlockLevelsOneTime && GameManager.Instance.isInInitialGameFlowTutorial == false)
        {
            checkForUnlockLevelsOneTime = false;
            // Holding this level's gem unlocks each following island and refreshes its UI at once,
            // without waiting for that island's own OnEnable.
            if (GameManager.Instance.IsGemUnlocked(level.gemForThisLevel))
            {
                foreach (LevelContainer island in islandsToUnlock)
                {
                    GameManager.Instance.UnlockLevel(island.level);
                    island.updateLevelUI();
                }
            }
        }

        updateLevelUI();
    }



    public void updateLevelUI()
    {
        // A non-premium island that has a fullVersionGO shows only the offer and fog. Islands with
        // no fullVersionGO skip this gate.
        if (DataManager.Premium == false && fullVersionGO != null)
        {
            fullVersionGO.SetActive(true);
            toogleMapRoute(false);
            levelName.gameObject.SetActive(false);
            priceGO.SetActive(false);
            toogleNiebla(true);
            challengeGO.SetActive(false);
            return;
        }
        else if(fullVersionGO != null) fullVersionGO.SetActive(false);

        // Three states follow: blocked shows fog only; unlocked but not playable shows the name
        // and price; playable shows the challenge count, chest and route.
        if (GameManager.Instance.IsLevelBlocked(level)) //Intacto
        {
            toogleMapRoute(false);
            toogleNiebla(true);
            levelName.gameObject.SetActive(false);
            priceGO.SetActive(false);
            challengeGO.SetActive(false);
        }
        else //Desvelado
        {
            toogleNiebla(false);
            if (!GameManager.Instance.IsLevelPlayable(level)) //No seleccionado
            {
                toogleMapRoute(false);
                priceGO.SetActive(true);
                challengeGO.SetActive(false);
                // Joining with an empty string turns the int into text; for example, a price of 3
                // becomes "3".
                priceNumberText.text = string.Empty + level.price;
                levelName.gameObject.SetActive(true);
            }
            else  //Seleccionado
            {
                priceGO.SetActive(false);
                challengeGO.SetActive(true);
                toogleMapRoute(true);

                if (challengeIndicatorImage == null)
                    challengeIndicatorImage = challengeGO.transform.Find("ChallengeIndicator").
                        GetComponent<UnityEngine.UI.Image>();

                if (GameManager.Instance.IsCollectibleUnlocked(level.collectibleForThisLevel))
                {
                    challengeIndicatorImage.color = Color.white;
                    // Shows 1 or 0, because each level has a single collectible.
                    challengeResultText.text = "1";
                }
                else
                {
                    challengeResultText.text = "0";
                    challengeIndicatorImage.color = transparentColor;
                }

                // The chest shows open once the level's gem is held, and closed otherwise.
                if(!GameManager.Instance.IsGemUnlocked(level.gemForThisLevel)) //Disponible, sin gema
                {
                   toogleFinished(false);
                }
                else //Completado, con gema
                {
                    toogleFinished(true);
                }
                
            }
        }
    }

    private void toogleFinished(bool status)
    {
        chestGO.SetActive(true);
        if (status == true)
        {
            chestAnimator.Play("cofreAbierto");
        }
        else
        {
            chestAnimator.Play("cofreCerrado");
        }
    }

    private void toogleMapRoute(bool status)
    {
        // An alternate route means two islands lead here. Each route is toggled only if the gem of
        // its previous island is held, so either route, both or neither may change; both previous
        // islands must then be set.
        if (mapRouteScriptAlternate != null)
        {
            //Es el intersecador de rutas, activa una dependiendo da que isla tenemos desbloqueada
            if (GameManager.Instance.IsGemUnlocked(previousIslandNormal.level.gemForThisLevel))
            {
                mapRouteScript.ShowAll(status);
            }
            if (GameManager.Instance.IsGemUnlocked(previousIslandAlternate.level.gemForThisLevel))
            {
                mapRouteScriptAlternate.ShowAll(status);
            }
        }
        else //Es una isla normal
        {
            mapRouteScript.ShowAll(status);
        }
    }

    private void toogleNiebla(bool status)
    {
        if(status == true)
        {
            nieblaGO.SetActive(true);
            nieblaAnimator.Play("Idle");
        }
        else
        {
            nieblaGO.SetActive(false);
        }
    }

    public void ButtonLevelPressed()
    {
        if (DataManager.Premium == false && fullVersionGO != null)
        {
            MenuUIManager.Instance.ButtonOpenFullVersion();
        }
        else if (LevelLoader.levelIsBeingLoad == false)
        {
            if (GameManager.Instance.IsLevelBlocked(level))
            {
                return;
            }
            if (GameManager.Instance.IsLevelPlayable(level))
            {
                MenuUIManager.Instance.zoomCameraToIsland(this);
                LevelLoader.levelIsBeingLoad = true;
            }
            else
            {
                // With a price of 5 and 7 spyglasses, the bought animation plays,
                // substractSpyglass is called with 5 and the level becomes playable. With only 4,
                // CantBuy plays on animator layer 1 and the math zone tab is highlighted.
                if (GameManager.Instance.getCurrentSpyglass() >= level.price)
                {
                    MenuUIManager.Instance.showIslandBoughtAnimation(this);
                    GameManager.Instance.substractSpyglass(level.price);
                    GameManager.Instance.makeLevelPlayable(level);
                }
                else
                {
                    precioAnimator.Play("CantBuy", 1, 0f);
                    MenuUIManager.Instance.highlightMathzoneTab();
                    Debug.Log("Necesitas más pasta chaval");
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Editor-only lines from this island to each island it unlocks, for checking the map
        // links.
        foreach(LevelContainer island in islandsToUnlock)
        {
            Gizmos.DrawLine(transform.position, island.transform.position);
        }
    }
}
