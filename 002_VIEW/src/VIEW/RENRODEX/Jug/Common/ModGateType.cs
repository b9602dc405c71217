namespace VIEW.RENRODEX.Jug.Common
{
    /*
     * Types of mods that can occur.
     * */
    public enum ModGateType
    {
        /// <summary>
        /// NONE is first, so a default ModGateType is NONE.
        /// </summary>
        NONE,
        FBINVITE,
        TIME,
        MONEY
    }
}
