// Stand-in for the Unity engine (UnityEngine.Networking): a plain version that lets the game's code run.
// The callers import the namespace but use none of its types; this keeps the namespace in existence.
namespace UnityEngine.Networking
{
    internal static class NamespaceHolder
    {
    }
}
