/// <summary>
/// The scenes, prefabs, assets and clip events that the Unity editor would hold, built in code.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        GameAssets.Make();
        RegisterStart();
        RegisterLevel();
        RegisterMath();
    }

    static partial void RegisterLevel();
    static partial void RegisterMath();
}
