/*
 * Breakable vase whose Start lifts its passable tile passableZoneFloorOffset floors above its own.
 * The first activation hides that tile and its prompts, plays DestroyVase and turns the player
 * toward it with the attack animation. animSoundBreak and animSpawnContent then play the break
 * sound and spawn the contents, either this level's collectible if still locked or numberOfCoins
 * pooled coins, and destroy the vase two seconds later.
 */
using UnityEngine;

public class Vase : InteractuableObject
{
    [Header("Vase")]
    public int numberOfCoins = 0;
    public bool dropCollectible = false;

    public static GameObject coinPrefab;
    public static GameObject collectiblePrefab;

    Vector3 newCoinPos;
    Vector2 randomPosVector;
    bool alreadyBroken = false;
    public Tile passableZoneTile;
    public int passableZoneFloorOffset = 2;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        // Example: a vase on floor 1 with the default offset of 2 sets the tile to floor 3.
        passableZoneTile.floor = this.floor + passableZoneFloorOffset;
    }

    public override void Activate(InteractuableObject activator = null)
    {
        if (!alreadyBroken)
        {
            passableZoneTile.gameObject.SetActive(false);
            highlightHalo.SetActive(false);
            pressablePart.SetActive(false);
            ActivationRange.SetActive(false);

            GetComponent<Animator>().Play("DestroyVase");
            PlayerMovement.Instance.gameObject.GetComponent<PlayerCombat>().playAttackAnim(gameObject);
            alreadyBroken = true;
        }
    }

    public void animSoundBreak()
    {
        MusicManager.PlayEffect("break ceramic");
    }

    public void animSpawnContent()
    {
        // The prefabs are static and loaded on first need, so all vases share one Resources load.
        if (coinPrefab == null)
        {
            coinPrefab = (GameObject)Resources.Load("InGameObjects/Pickable/Coin", typeof(GameObject));
        }

        if(dropCollectible && (!GameManager.Instance.IsCollectibleUnlocked(GameManager.Instance.currentLevelSO.collectibleForThisLevel)))
        {
            if (collectiblePrefab == null)
            {
                collectiblePrefab = (GameObject)Resources.Load("InGameObjects/Pickable/Collectible", typeof(GameObject));
            }
            GameObject assignedCollectable = Instantiate(collectiblePrefab, transform.position, Quaternion.identity);
            assignedCollectable.GetComponent<InGameObject>().floor = floor;
        }
        else
        {
            // Coins are scattered within 0.8 units around a point one unit above the vase, at z
            // -2; when the collectible drops, no coins spawn.
            for (int i = 0; i < numberOfCoins; i++)
            {
                randomPosVector = Random.insideUnitCircle * 0.8f;
                newCoinPos = (transform.position + Vector3.up);
                newCoinPos.x += randomPosVector.x;
                newCoinPos.y += randomPosVector.y;
                newCoinPos.z = -2;

                GameObject coinToPlace = ObjectPool.Pools["coins"].GetGameObject(newCoinPos);

                // The pool may return null, in which case that coin is skipped.
                if (coinToPlace != null)
                {
                    coinToPlace.GetComponent<Coin>().PlaceCoin(floor);
                }
            }
        }
        Destroy(this.gameObject, 2f);
    }
}
