/*
 * Declares one context event value, START, which equals zero.
 */
namespace strange.extensions.context.api
{
    public enum ContextEvent
    {
        START,
    }
}
