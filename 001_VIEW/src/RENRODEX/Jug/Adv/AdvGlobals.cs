namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Keys of the adventure's global variables (IGlobalVarService). Script element conditions read
    /// them in brackets, e.g. "[LAST_CORRECT_ANSWER]==false".
    /// </summary>
    public class AdvGlobals
    {
        public const string LastCorrectAnswer = "LAST_CORRECT_ANSWER";
        public const string LastIncorrectAnswerIndex = "LAST_INCORRECT_ANSWER_INDEX";
        public const string ScriptElementIndexChanged = "SCRIPT_ELEMENT_INDEX_CHANGED";
    }
}
