/*
 * Four conversation UI modes, numbered 0 to 3; CHOICE is the default.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public enum ConversationUIMode { CHOICE, WORDSCRAMBLE, FEEDBACK, SORTING }
}
