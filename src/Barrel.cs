/*
 * Breakable barrel. The first Activate hides its blocking tile, prompt and halo, plays the break
 * and the player's attack, and leaves the player's entered list. animSpawnContent then scatters
 * pooled coins around it and destroys the barrel after two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barrel : InteractuableObject
{
    [Header("Barrel")]
    public int numberOfCoins;
    public static GameObject coinPrefab;

    private Vector3 newCoinPos;

    private Vector2 randomPosVector;

    private bool alreadyBroken;

    public Tile passableZoneTile;
    public int passableZoneFloorOffset = 2;

    public override void Start ()
    {
        base.Start();
        // This runs after base.Start so the highlight and activation links exist. With floor 1 and
        // the default offset 2, the tile is set to floor 3.
        passableZoneTile.floor = this.floor + passableZoneFloorOffset;
	}

    public override void Activate(InteractuableObject activator = null)
    {
        // alreadyBroken makes every later call do nothing, so the attack and break animation play
        // only once.
        if (!alreadyBroken)
        {
            passableZoneTile.gameObject.SetActive(false);

            highlightHalo.SetActive(false);
            GetComponent<Animator>().Play("DestroyBarrel");
            PlayerMovement.Instance.GetComponent<PlayerCombat>().playAttackAnim(this.gameObject);
            alreadyBroken = true;

            ActivationRange.SetActive(false);
            pressablePart.SetActive(false);

            if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
            {
                PlayerMovement.Instance.ObjectsEntered.Remove(this);
            }
        }
    }

    public void animSoundBreak()
    {
        MusicManager.PlayEffect("break wood");
    }

    public void animSpawnContent()
    {
        if (coinPrefab == null)
        {
            // The prefab is loaded once, into a static field shared by every barrel.
            coinPrefab = (GameObject)Resources.Load("InGameObjects/Pickable/Coin", typeof(GameObject));
        }

        for (int i = 0; i < numberOfCoins; i++)
        {
            // Each coin lands within 0.8 of a point one unit above the barrel. A barrel at (3,4)
            // with offset (0.5,-0.2) gives (3.5,4.8,-2).
            randomPosVector = Random.insideUnitCircle * 0.8f;

            newCoinPos = transform.position + Vector3.up;

            newCoinPos.x += randomPosVector.x;
            newCoinPos.y += randomPosVector.y;
            newCoinPos.z = -2;

            GameObject coin = ObjectPool.Pools["coins"].GetGameObject(newCoinPos);
            // A null from the pool skips that coin instead of failing.
            if (coin != null)
            {
                coin.GetComponent<Coin>().PlaceCoin(floor);
            }
        }

        Destroy(this.gameObject,2f);
    }
}
