/*
 * Declares a single parameterless ProcessData call with no return value.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public interface IProcessDataService
    {
        void ProcessData();
    }
}
