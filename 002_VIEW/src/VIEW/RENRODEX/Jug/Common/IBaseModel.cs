namespace VIEW.RENRODEX.Jug.Common
{
    /*
     * Looks up VOs by id and resolves the data they reference.
     * */
    public interface IBaseModel
    {
        /// <summary>
        /// The id comes first, then the table name.
        /// </summary>
        IBaseVO getVOByID(string tableID, string tableName);
        void ResolveAllData();
    }
}
