namespace VIEW.RENRODEX.Jug.Common.Progress.Tutorials
{
    /// <summary>
    /// Steps of the touch-tag tutorial, kept in "progress.tutorial.touch_tag", in the order the
    /// player goes through them.
    /// </summary>
    public enum TagTutorialStates
    {
        ACTIVE,
        TAP_TAG,
        GUIDING,
        TAP_TO_CONTINUE,
        READ_AND_DISMISS,
        COMPLETE
    }
}
