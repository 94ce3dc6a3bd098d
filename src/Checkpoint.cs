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

        if (!LevelManager.Instance || LevelManager.Instance.LastSpawnPointGO == null) return;

        GameObject spawnPoint = LevelManager.Instance.LastSpawnPointGO;
        // The respawn lifts the spawn point by half a tile thickness, so it is put that much lower
        // than the checkpoint to land the player right on it.
        Vector3 spawnPosition = transform.position;
        spawnPosition.y -= Geometry.TileThickness / 2;
        spawnPoint.transform.position = spawnPosition;

        Tile spawnTile = spawnPoint.GetComponent<Tile>();
        if (spawnTile == null) spawnTile = spawnPoint.AddComponent<Tile>();
        spawnTile.floor = floor;
    }
}
