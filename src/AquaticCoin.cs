/*
 * Plays a pickup animation the first time the player enters, awards one coin with the coin sound
 * and hides the activation range; when the animation end calls animPickUpEnded, the object is
 * destroyed.
 */
using UnityEngine;

public class AquaticCoin : InGameObject
{
    [Header("Aquatic Coin")]
    public GameObject activationRangeGO;
    public Transform pivoteTransform;
    public float speedRotate = 150;
    /// <summary>
    /// Keeps a second entry from awarding another coin while the pickup animation is still playing.
    /// </summary>
    bool alreadyPick = false;

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        if(!alreadyPick)
        {
            alreadyPick = true;
            GetComponent<Animator>().Play("PickUpCoin", -1, 0f);
            if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
            {
                PlayerMovement.Instance.ObjectsEntered.Remove(this);
            }
            MusicManager.PlayEffect("coin");
            LevelManager.Instance.addCoin(1);
            activationRangeGO.SetActive(false);
        }
    }

    public void animPickUpEnded()
    {
        Destroy(this.gameObject);
    }
}
