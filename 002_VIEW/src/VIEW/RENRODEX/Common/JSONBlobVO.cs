namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Result of a patched JSON blob request: the request id and the patched JSON text (null
    /// when the download gave nothing).
    /// </summary>
    public class JSONBlobVO
    {
        public string id;
        public string blob;

        public JSONBlobVO(string id, string blob)
        {
            this.id = id;
            this.blob = blob;
        }
    }
}
