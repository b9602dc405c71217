namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Events of the vocab prefab service; the data is the pack url.
    /// </summary>
    public class VocabPrefabEvent
    {
        public const string DOWNLOAD_SUCCESS = "VOCAB_PREFAB_DOWNLOAD_SUCCESS";
        public const string DOWNLOAD_FAILURE = "VOCAB_PREFAB_DOWNLOAD_FAILURE";
    }
}
