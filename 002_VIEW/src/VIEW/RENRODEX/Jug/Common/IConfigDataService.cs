/*
 * Declares a string key/value config store with float and bool read helpers and a Clear call.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public interface IConfigDataService
    {
        void Add(string key, string value);
        string Get(string key);
        float GetFloat(string key);
        bool GetBool(string key);
        void Clear();
    }
}
