// Stand-in for the game engine's networking namespace (UnityEngine.Networking): the scripts only
// import it; a namespace is seen by other assemblies only through a type in it.
namespace UnityEngine.Networking
{
    static class NamespaceAnchor
    {
    }
}
