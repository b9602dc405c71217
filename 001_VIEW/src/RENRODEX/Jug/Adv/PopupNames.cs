namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Names of the popup prefabs the adventure opens through IPopupFactoryService.
    /// </summary>
    public class PopupNames
    {
        public const string SubtitlePromptPopup = "SubtitlePromptPopup";
        public const string SystemMessageWindow = "SystemMessageWindow";
        public const string RhythmResultsWindow = "RhythmResultsWindow";
    }
}
