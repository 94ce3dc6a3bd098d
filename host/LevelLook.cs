using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// `look` in a level: the player's state, position, floor, health, coins and a found collectible (private fields read as
/// the engine's inspector would), and the objects and fountains the player is in.
/// </summary>
public static partial class Commands
{
    static partial void LookLevel()
    {
        PlayerMovement player = PlayerMovement.Instance;
        if (!LevelManager.Instance || !player) return;
        Vector3 p = player.transform.position;
        Console.WriteLine("Player: " + LevelManager.Instance.playerState + " at (" + p.x.ToString("0.##") + ", " + p.y.ToString("0.##") + ") floor " + player.floor
            + " health " + Private(player.GetComponent<PlayerCombat>(), "_currentHealth") + " coins " + Private(LevelManager.Instance, "coins") + ((bool)Private(LevelManager.Instance, "collectibleWasFound") ? " collectible found" : ""));
        string[] near = player.ObjectsEntered.Select(o => o.name).Concat(player.FountainTilesEntered.Select(t => t.name)).ToArray();
        if (near.Length > 0) Console.WriteLine("  near: " + string.Join(", ", near));
    }

    static object Private(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
