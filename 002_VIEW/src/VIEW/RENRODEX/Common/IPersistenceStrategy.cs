/*
 * Declares a strategy that pushes a SaveStateObject, pulls, starts, and reports a status string.
 */
namespace VIEW.RENRODEX.Common
{
    public interface IPersistenceStrategy
    {
        void Push(SaveStateObject state);
        void Pull();
        void Start();
        string GetStatus();
    }
}
