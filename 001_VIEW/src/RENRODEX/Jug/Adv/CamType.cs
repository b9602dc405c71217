/*
 * Six camera kinds with implicit values from 0; DEFAULT is 0.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public enum CamType { DEFAULT, FACE, OBJECT, FOLLOW, SIMPLE, STATIONARY }
}
