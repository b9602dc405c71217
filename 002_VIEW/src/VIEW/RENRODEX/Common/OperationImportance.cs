namespace VIEW.RENRODEX.Common
{
    /*
     * Represent the importance of the given operation for how it's processed. 
     * */
    public enum OperationImportance
    {
        /// <summary>
        /// NECESSARY is 0, so it is also the enum's default value.
        /// </summary>
        NECESSARY = 0,
        NECESSARY_CANCELABLE,
        NOT_NECESSARY,
        NOT_NECESSARY_IMMEDIATE,
        NOT_NECESSARY_NO_LIMIT,
        // Names the pronunciation module uses: a download in the background, and one its scene needs.
        BACKGROUND = NOT_NECESSARY,
        SCENE = NECESSARY,
    }
}
