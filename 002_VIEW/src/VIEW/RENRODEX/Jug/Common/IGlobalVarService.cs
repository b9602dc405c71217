namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Typed variables by key, as GlobalVarService keeps them; the expression engine reads them
    /// for [KEY] expressions.
    /// </summary>
    public interface IGlobalVarService
    {
        void Set(string key, string value);
        void Set(string key, bool value);
        void Set(string key, int value);
        GlobalVar Get(string key);
    }
}
