// Stand-in for the Unity engine (UnityEngine.AI): a plain version that lets the game's code run.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    // No navmesh is baked: all the world is walkable and every path runs straight to its target.
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new Vector3[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }

    // Only switched on and off by the game: it steers nothing.
    public class NavMeshAgent : Behaviour
    {
    }
}
