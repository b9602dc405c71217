/*
 * Names an actor or script item to focus on, plus a camera type.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class FocusParams
    {
        public ActorVO actor;
        public ScriptItemVO item;
        public CamType camType;
    }
}
