namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Reads "true"/"false" written in script text, in any case.
    /// </summary>
    public static class BoolParser
    {
        /// <summary>
        /// True when the text is a bool literal, whichever its value ("false" included), so a
        /// caller can tell a bool from a number or a plain string.
        /// </summary>
        public static bool IsTrue(string text)
        {
            bool value;
            return text != null && bool.TryParse(text.Trim(), out value);
        }

        /// <summary>
        /// The literal's value; text that is no bool literal reads as false.
        /// </summary>
        public static bool GetValue(string text)
        {
            bool value;
            return text != null && bool.TryParse(text.Trim(), out value) && value;
        }
    }
}
