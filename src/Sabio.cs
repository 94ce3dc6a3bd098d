/*
 * NPC that starts the math game on activation and rewards a win with the Round key. While
 * subscribed to MathManager.OnWin, a win pauses the player, clears playingQTE, reports success and
 * plays OldManGiveKey with the key sound. animGiveKeyEnd then starts a coroutine that records the
 * key, flies a HUD key sprite from the child key to its slot, restores level music and returns the
 * player to ON_LAND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Activates Math Game
/// </summary>
public class Sabio : InteractuableObject
{
    [Header("Sabio")]
    public Animator balloonAnimator;
    public Animator oldManAnimator;
    public GameObject keyToGiveChild;

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        
        balloonAnimator.Play("BalloonFadeIn", -1, 0f);
    }

    public override void OnPlayerExit()
    {
        base.OnPlayerExit();
        balloonAnimator.Play("BalloonFadeOut", -1, 0f);
    }

    /// <summary>
    /// OnWin is a static event, so removing the handler in OnDisable keeps a disabled or destroyed
    /// Sabio from receiving later wins.
    /// </summary>
    void OnEnable()
    {
        MathManager.OnWin += OnMathWin;
        
    }

    void OnDisable()
    {
        MathManager.OnWin -= OnMathWin;
    }

    public override void Activate(InteractuableObject activator = null)
    {
        MathManager.Instance.StartGameMathGameOnWiseMen();
        ObjectiveArrowManager.Instance.makeArrowInvisible();
        ActivationRange.SetActive(false);
    }

    void OnMathWin()
    {
        LevelManager.Instance.playerState = LevelManager.PlayerState.PAUSE;
        LevelManager.Instance.playingQTE = false;
        MathLevelSystemManager.Instance.sabioFinishedSuccesfully();
        ObjectiveArrowManager.Instance.makeArrowVisible();
        oldManAnimator.Play("OldManGiveKey");
        MusicManager.PlayEffect("key");
    }

    public void animGiveKeyEnd()
    {
        StartCoroutine(moveKeyToUI());
    }

    IEnumerator moveKeyToUI()
    {
            // The slot position is captured before the sprite is moved onto the child key, so the
            // loop flies it back to where the HUD placed it, stopping within 0.5 units.
            Transform keyIndicatorTransform = HUDManager.Instance.getEmptyKeySpriteRenderer().transform;
            Vector2 target = keyIndicatorTransform.position;
            LevelManager.Instance.PlayLevelMusic();
            keyIndicatorTransform.position = keyToGiveChild.transform.position;
            LevelManager.Instance.pickupKey(Door.KeysType.Round);
            while (Vector2.Distance(keyIndicatorTransform.position, target) >= 0.5f)
            {
                float step = 10 * Time.deltaTime;
                keyIndicatorTransform.position = Vector3.MoveTowards(keyIndicatorTransform.position, target, step);
                yield return null;
            }
            LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
            ObjectiveArrowManager.Instance.pointToDoorIfAble();        
    }
}
