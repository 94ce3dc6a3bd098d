/*
 * Breakable tutorial box. It breaks once, clears its blocking tile and scatters pooled coins
 * before destroying itself. On player entry during the tutorial flow, it also asks the help
 * overlay for the break clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitialHelpBreak : InteractuableObject
{
    [Header("InitialHelpBreak")]
    // Este objeto solo va a ser activado por el jugador
    // Pertenece a los objetos o zonas the ayuda inicial

    public int numberOfCoins;
    private bool alreadyBroken;

    private Vector3 newCoinPos;

    private Vector2 randomPosVector;

    public Tile passableZoneTile;
    public int passableZoneFloorOffset = 3;

    private bool helpAlreadyShown = false;

    public override void Start ()
    {
        base.Start();
        // With the default offset 3, floor 1 puts the blocking tile on floor 4.
        passableZoneTile.floor = this.floor + passableZoneFloorOffset;
	}

    public override void Activate(InteractuableObject activator = null)
    {
        // Later activations do nothing once the box is broken.
        if (!alreadyBroken)
        {
            passableZoneTile.gameObject.SetActive(false);

            highlightHalo.SetActive(false);
            GetComponent<Animator>().Play("DestroyBox");
            PlayerMovement.Instance.GetComponent<PlayerCombat>().playAttackAnim(this.gameObject);
            alreadyBroken = true;

            ActivationRange.SetActive(false);
            pressablePart.SetActive(false);

            // The box is removed here so the player's entered list no longer holds it after it
            // breaks.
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
        for (int i = 0; i < numberOfCoins; i++)
        {
            randomPosVector = Random.insideUnitCircle * 0.8f;

            newCoinPos = transform.position + Vector3.up;

            newCoinPos.x += randomPosVector.x;
            newCoinPos.y += randomPosVector.y;
            newCoinPos.z = -2;

            // Coins spread within 0.8 of a point one unit above the box, at depth -2. A null
            // result skips that coin.
            GameObject coin = ObjectPool.Pools["coins"].GetGameObject(newCoinPos);
            if (coin != null)
            {
               coin.GetComponent<Coin>().PlaceCoin(floor);
            }
        }

        Destroy(this.gameObject, 2f);
    }

    public override void OnPlayerEnter()
    {
        // The base runs first so IsActive, the bubble and the pressable prompt are set before the
        // help shows.
        base.OnPlayerEnter();
        if (GameManager.Instance.isInInitialGameFlowTutorial && InitialHelp.Instance)
        {
            InitialHelp.Instance.ShowHelp(InitialHelp.HelpClip.Break);
        }
    }
}
