// Stand-in for the UnityEngine.Networking namespace: DataGameDeal.cs names it in a using and uses nothing
// of it; the namespace only has to exist.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
