namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The player's settings kept across restarts. PersistenceShim.PersistAll turns each field
    /// into the persisted global "prefs.FIELD", with the field's value as its default.
    /// </summary>
    public class Prefs
    {
        public string nativeLanguage = string.Empty;
        /// <summary>
        /// "male" or "female"; empty until the player has chosen.
        /// </summary>
        public string gender = string.Empty;
        public bool voiceEnabled = true;
        public bool sfxEnabled = true;
        public bool introWatched = false;
        /// <summary>
        /// The NGUI text alignment used for native-language text.
        /// </summary>
        public int nativeTextAlignment = 0;
        /// <summary>
        /// Id of the chosen skill level; empty until one is chosen.
        /// </summary>
        public string skillLevel = string.Empty;
        public bool practiceReminderEnabled = false;
        /// <summary>
        /// Minutes after midnight.
        /// </summary>
        public int practiceReminderTime = 0;
    }
}
