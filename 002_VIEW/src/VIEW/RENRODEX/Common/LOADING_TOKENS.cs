namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// How many loading-screen tokens each kind of load frees when done.
    /// </summary>
    public static class LOADING_TOKENS
    {
        public const int MODULE = 1;
    }
}
