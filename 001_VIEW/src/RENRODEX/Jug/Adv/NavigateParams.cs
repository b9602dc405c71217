/*
 * Describes moving an actor, given by ID, to a position and facing, with progress and a
 * destination label.
 */
using UnityEngine;
namespace VIEW.RENRODEX.Jug.Adv
{
    public class NavigateParams
    {
        public string actorID;
        public Vector3 position;
        public Quaternion direction;
        public bool ignoreDirection;
        public float progress;
        public string destinationLocationLabel;
    }
}
