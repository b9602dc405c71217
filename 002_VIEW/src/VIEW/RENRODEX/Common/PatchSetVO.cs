using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// One patch of a variation: the patch name and the sheet ids it applies to, as read from
    /// variations.json ({patch, sheetIDs}).
    /// </summary>
    public class PatchSetVO
    {
        public string patch;
        public List<string> sheetIDs = new List<string>();
    }
}
