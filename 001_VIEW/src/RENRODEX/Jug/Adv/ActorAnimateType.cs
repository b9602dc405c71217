/*
 * Two actor animation kinds with implicit values; AMBIENT is 0 and the default.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public enum ActorAnimateType { AMBIENT, TRIGGERED }
}
