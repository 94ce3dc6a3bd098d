// Stand-in for the Unity engine, written for this project: the namespace exists for a using directive only.
namespace UnityEngine.EventSystems
{
    internal static class NamespacePlaceholder { }
}
