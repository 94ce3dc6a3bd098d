/// <summary>
/// An invisible wall in the sea. The boat is stopped by its collider, which sits on the boat's
/// obstacle mask; the script only gives it an object type, floor and ID like any map object.
/// </summary>
public class BoatBlocker : InGameObject
{
}
