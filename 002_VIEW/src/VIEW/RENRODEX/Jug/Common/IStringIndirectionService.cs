/*
 * Declares a single lookup from a string key to a string value.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public interface IStringIndirectionService
    {
        string Get(string key);
    }
}
