namespace VIEW.RENRODEX.Common
{
    /**
     * Interface for service that allows saving and restoring of the
     * current render settings.
     */
    public interface IRenderSettingsService
    {
        void Save();
        /// <summary>
        /// Save must come before Restore, which returns to the saved settings.
        /// </summary>
        void Restore();
    }
}
