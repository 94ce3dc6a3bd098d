/*
 * Per-level collectible that removes itself on Start if the current level's collectible is already
 * unlocked and otherwise shows that collectible's sprite. The player can pick it up only while
 * ON_LAND; pickup plays its animation, hides the activation range and reports to
 * LevelManager.collectibleFound, and the animation end destroys it.
 */
using UnityEngine;

public class Collectible : InGameObject
{
    [Header("Collectible")]
    public GameObject activationRangeGO;
    public Transform pivoteTransform;

    public SpriteRenderer collectibleSprite;
    bool alreadyPick = false;

    void Start()
    {
        if (GameManager.Instance.IsCollectibleUnlocked(GameManager.Instance.currentLevelSO.collectibleForThisLevel))
            Destroy(this.gameObject);
        else
            collectibleSprite.sprite = GameManager.Instance.currentLevelSO.collectibleForThisLevel.collectibleSprite;
    }

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        // Entry in any other player state is ignored, and because alreadyPick stays false the
        // collectible can still be picked on a later entry.
        if(LevelManager.Instance.playerState != LevelManager.PlayerState.ON_LAND)
        {
            return;
        }

        if (!alreadyPick)
        {
            alreadyPick = true;
            GetComponent<Animator>().Play("PickUpCollectible", -1, 0f);
            if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
            {
                PlayerMovement.Instance.ObjectsEntered.Remove(this);
            }
            activationRangeGO.SetActive(false);
            LevelManager.Instance.collectibleFound();
        }
    }

    public void animPickUpEnded()
    {
        Destroy(this.gameObject);
    }
}
