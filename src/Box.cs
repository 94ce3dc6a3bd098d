/*
 * Breakable box. The first Activate hides its blocking tile, prompt and halo, plays the break and
 * the player's attack, and leaves the player's entered list. animSpawnContent then scatters pooled
 * coins and destroys the box after two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Box : InteractuableObject
{
    [Header("Box")]
    public int numberOfCoins;


    private bool alreadyBroken;

    private Vector3 newCoinPos;

    private Vector2 randomPosVector;

    public Tile passableZoneTile;
    public int passableZoneFloorOffset = 3;



    public override void Start ()
    {
        base.Start();
        // With floor 2 and the default offset 3, the blocking tile is set to floor 5.
        passableZoneTile.floor = this.floor + passableZoneFloorOffset;
	}

    public override void Activate(InteractuableObject activator = null)
    {
        // Once the box is broken, further activations are ignored.
        if (!alreadyBroken)
        {
            passableZoneTile.gameObject.SetActive(false);

            highlightHalo.SetActive(false);
            GetComponent<Animator>().Play("DestroyBox");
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
        // A numberOfCoins of zero or less spawns nothing.
        for (int i = 0; i < numberOfCoins; i++)
        {
            // Offsets lie within radius 0.8 of a point one unit above the box, at depth -2.
            randomPosVector = Random.insideUnitCircle * 0.8f;

            newCoinPos = transform.position + Vector3.up;

            newCoinPos.x += randomPosVector.x;
            newCoinPos.y += randomPosVector.y;
            newCoinPos.z = -2;

            GameObject coin = ObjectPool.Pools["coins"].GetGameObject(newCoinPos);
            if (coin != null)
            {
                coin.GetComponent<Coin>().PlaceCoin(floor);
            }
        }

        Destroy(this.gameObject,2f);
    }
}
