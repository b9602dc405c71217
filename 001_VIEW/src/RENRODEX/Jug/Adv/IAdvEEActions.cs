/*
 * Declares five actions, each returning an ExpressionResult. Every action takes exactly five
 * string parameters, the first being an options string. The unused trailing slots default to null,
 * so every action shares the same five-string call shape.
 */
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public interface IAdvEEActions
    {
        ExpressionResult popup
            (
            string optionsStr, 
            string popupContent, 
            string dummy1 = null, 
            string dummy2 = null, 
            string dummy3 = null);

        /// <summary>
        /// Only the options string is required; the other four parameters default to null.
        /// </summary>
        ExpressionResult show_next_goal
            (
            string optionsStr,
            string dummy1 = null,
            string dummy2 = null,
            string dummy3 = null,
            string dummy4 = null);

        /// <summary>
        /// The delta arrives as text, not as an int, so the implementer has to parse it.
        /// </summary>
        ExpressionResult rewind
            (
            string optionsStr,
            string intDelta,
            string dummy1 = null,
            string dummy2 = null,
            string dummy3 = null);

        /// <summary>
        /// Like rewind, the delta is passed as a string.
        /// </summary>
        ExpressionResult ffwd
            (
            string optionsStr,
            string strDelta,
            string dummy1 = null,
            string dummy2 = null,
            string dummy3 = null);

        ExpressionResult rhythm
            (
            string optionsStr,
            string rhythm_activity,
            string dummy1 = null,
            string dummy2 = null,
            string dummy3 = null);
    }

}
