using UnityEngine;

/// <summary>
/// The sage of "LevelScene": his prefab under the path the loader reads, with the balloon he shows
/// when the player comes near and the key he gives, and his clips; and the scene's maths board, where
/// his round (a target of right operations) is played over the level.
/// </summary>
public static partial class Scenes
{
    // The sage's board tiles and holes: clear of the level's layers (5, 8 to 14).
    const int SageTilesLayer = 18, SageHolesLayer = 19;

    static partial void RegisterSage()
    {
        // The old man's animator is the sage's own: its key-giving clip ends on Sabio.animGiveKeyEnd.
        Sabio sabio = Interactuable<Sabio>("Map/Sabio", "Sabio");
        sabio.oldManAnimator = sabio.GetComponent<Animator>();
        GameObject balloon = Sprite(Build.Obj("Balloon", sabio.transform, 0, 1.8f), "SabioBalloon").gameObject;
        sabio.balloonAnimator = Build.Anim(balloon, "SabioBalloon");
        sabio.keyToGiveChild = Sprite(Build.Obj("KeyToGive", sabio.transform, 0.4f, 0.8f), "KeyRound").gameObject;

        Animator.AddClip("Sabio/OldManGiveKey", (1.5f, "animGiveKeyEnd"));
        // The board comes into view and deals its tiles; it leaves once the round is won.
        Animator.AddClip("SageBoard/Visible=true", (1f, "StartGame"));
        Animator.AddClip("SageBoard/Visible=false");
    }

    /// <summary>
    /// The board waits out of the round; StartGameMathGameOnWiseMen brings it to the camera, and its
    /// pieces with it.
    /// </summary>
    static partial void BuildSage(Camera cam, HUDManager hud)
    {
        GameObject managerGO = Build.Obj("SageBoard");
        Build.Anim(managerGO, "SageBoard");
        MathBoard(managerGO, managerGO.transform, SageTilesLayer, SageHolesLayer)._isQTE = true;
    }
}
