/*
 * Pairs an actor with the actor it follows.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class FollowParams
    {
        public ActorVO actor;
        public ActorVO actorFollowTarget;
    }
}
