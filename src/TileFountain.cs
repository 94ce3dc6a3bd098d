using UnityEngine;

/// <summary>
/// Beside the Tile of a fountain tile. Its child "ActivationRange" (a collider on the fountain
/// mask) tells PlayerMovement when the player is near on the same floor: the fountain then spouts
/// until the player leaves. Stepping on the tile itself hurts: PlayerMovement.DetectGround does
/// that for every Fountain tile.
/// </summary>
public class TileFountain : MonoBehaviour
{
    [Header("Fountain")]
    public int floor;
    public bool IsActive;
    public ParticleSystem fountainFX;

    private void Start()
    {
        // LevelLoader sets the tile's floor after Instantiate, so it is read here and not in Awake.
        Tile tile = GetComponent<Tile>();
        if (tile) floor = tile.floor;
    }

    public void OnPlayerEnter()
    {
        IsActive = true;
        if (fountainFX) fountainFX.Play();
        MusicManager.PlayEffect("splash");
    }

    public void OnPlayerExit()
    {
        IsActive = false;
        if (fountainFX) fountainFX.Stop();
    }
}
