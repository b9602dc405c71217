using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Resolves the ids that menu widgets bind to ("?var=" and "?visible=" in their names): the
    /// menu's own values come first, then Globals. A bool reads as "1" or "0", which is what a
    /// visible binding tests for.
    /// </summary>
    public class TempGlobalModel
    {
        public const string NO_VALUE = "__NO_VALUE__";

        public static readonly TempGlobalModel main = new TempGlobalModel();

        public string resolve(string id, ILocalModel local)
        {
            if (local != null)
            {
                string value = local.GetValue(id);
                if (value != NO_VALUE)
                {
                    return value;
                }
            }
            object global = Globals.Instance.Get(id);
            if (global is bool)
            {
                return (bool)global ? "1" : "0";
            }
            return Globals.Instance.Get<string>(id);
        }

        /// <summary>
        /// True when the menu or Globals has a value for the id.
        /// </summary>
        public bool isValid(string id, ILocalModel local)
        {
            if (local != null && local.GetValue(id) != NO_VALUE)
            {
                return true;
            }
            return Globals.Instance.Has(id);
        }
    }
}
