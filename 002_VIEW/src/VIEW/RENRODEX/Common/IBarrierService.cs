/*
 * Declares creating a named barrier from a finish event name and an array of event names.
 */
namespace VIEW.RENRODEX.Common
{
    public interface IBarrierService
    {
        void Create(string name, string finishEvent, string[] events);
    }
}
