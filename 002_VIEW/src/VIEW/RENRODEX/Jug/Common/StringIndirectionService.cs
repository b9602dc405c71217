using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Looks a string key up in the strings table of the loaded sheet
    /// ("sheet.strings.KEY.text"). A key the sheet does not have comes back unchanged, so a
    /// missing string shows its key rather than nothing.
    /// </summary>
    public class StringIndirectionService : IStringIndirectionService
    {
        public string Get(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            string text = Globals.Instance.Get<string>("sheet.strings." + key + ".text");
            return string.IsNullOrEmpty(text) ? key : text;
        }
    }
}
