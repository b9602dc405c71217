namespace VIEW.RENRODEX.Common
{
    public interface ICacheHelperService
    {
        /**
         * Compares the provided url with the locally cached ones.
         * Will find the most recent version and compare it to the provided url
         * @param String url - The url to check
         * @return true is the exact url exists in the cache
         */
        bool IsCached(string url);

        /// <summary>
        /// Audio and face animation URLs each have their own check, apart from the general
        /// IsCached.
        /// </summary>
        bool IsAudioCached(string url);
        bool IsFaceAnimCached(string url);
    }
}
