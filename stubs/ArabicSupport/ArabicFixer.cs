// Stand-in for the ArabicSupport plug-in (ArabicFixer): plain; the text is handed back as it was given.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            return str;
        }
    }
}
