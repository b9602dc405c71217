/*
 * Declares paired calls, RegisterAll and UnRegisterAll, each taking any object as its argument.
 */
namespace VIEW.RENRODEX.Common
{
    public interface IConsoleRegisterService
    {
        void RegisterAll(object obj);

        void UnRegisterAll(object obj);
    }
}
