/// <summary>
/// Tags, object names and Resources paths shared by the scripts.
/// </summary>
public static class TagManager
{
    public static string TagPlayer = "Player";
    public static string TagProjectile = "Projectile";
    public static string TagInitialSpawnPoint = "InitialSpawnPoint";
    public static string usableCannon = "UsableCannon";
    public static string InGameObjectsGOName = "InGameObjects";

    public static string PathFromResourcesTiles = "Tiles/";
    public static string PathFromResourcesMapas = "Mapas/";
}
