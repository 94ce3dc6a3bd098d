using UnityEngine;

/// <summary>
/// When the player walks into it, the level's spawn point moves here: a death respawns the player
/// at the checkpoint, on its floor.
/// </summary>
public class Checkpoint : InGameObject
{
    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();

        // The respawn lifts the spawn point by half a tile thickness, so it is put that much lower
        // than the checkpoint to land the player right on it.
        GameObject spawnPoint = LevelManager.Instance.LastSpawnPointGO;
        Vector3 spawnPosition = transform.position;
        spawnPosition.y -= Geometry.TileThickness / 2;
        spawnPoint.transform.position = spawnPosition;
        spawnPoint.GetComponent<Tile>().floor = floor;
    }
}
