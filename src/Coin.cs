/*
 * Pickable coin that awards one coin on first player entry. When the pickup animation ends it
 * resets itself and deactivates instead of being destroyed, so the same GameObject can be placed
 * again later through PlaceCoin with a new floor.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coin : InGameObject
{
    [Header("Coin")]
    public GameObject activationRangeGO;

    public Transform pivoteTransform;

    public float speedRotate = 150;


    bool alreadyPick = false;
        

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        if (!alreadyPick)
        {
            alreadyPick = true;
            _anim.Play("PickUpCoin", -1, 0f);
            if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
            {
                PlayerMovement.Instance.ObjectsEntered.Remove(this);
            }
            MusicManager.PlayEffect("coin");
            LevelManager.Instance.addCoin(1);
            activationRangeGO.SetActive(false);
        }
        
    }

    /// <summary>
    /// Restores the pre-pickup state (IsActive, activation range, Idle animation, pick guard)
    /// before hiding, so a reused coin behaves like a fresh one.
    /// </summary>
    public void animPickUpEnded()
    {
        IsActive = false;
        activationRangeGO.SetActive(true);
        _anim.Play("Idle", -1, 0f);
        alreadyPick = false;
        gameObject.SetActive(false);
    }

    public void PlaceCoin(int coinFloor)
    {
        floor = coinFloor;
        gameObject.GetComponent<ObjectSorting>().RefreshFloorInfo();
        gameObject.GetComponentInChildren<ObjectShadow>().RefreshFloorInfo();
    }
}
