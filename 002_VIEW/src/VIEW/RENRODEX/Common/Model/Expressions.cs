using System.Collections.Generic;
using System.Text;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Text with values spliced in: each "#[key]#" is replaced by the key's value read through
    /// the data provider (so "this."-relative keys follow the view's provider), everything else is
    /// kept as written. "#[sheet.strings.pro.text]# - #[iap.price]#" gives "Pro - $4.99".
    /// </summary>
    public class Expressions
    {
        private const string OPEN = "#[";
        private const string CLOSE = "]#";

        private static Expressions instance;

        public static Expressions Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Expressions();
                }
                return instance;
            }
        }

        /// <summary>
        /// A missing provider reads the keys straight from Globals; an unset key gives "".
        /// </summary>
        public string Evaluate(string expression, UIDataProvider dataProvider)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return expression;
            }
            StringBuilder result = new StringBuilder();
            int position = 0;
            while (true)
            {
                int start = expression.IndexOf(OPEN, position, System.StringComparison.Ordinal);
                int end = start < 0 ? -1 : expression.IndexOf(CLOSE, start + OPEN.Length, System.StringComparison.Ordinal);
                if (end < 0)
                {
                    result.Append(expression, position, expression.Length - position);
                    return result.ToString();
                }
                result.Append(expression, position, start - position);
                string key = expression.Substring(start + OPEN.Length, end - start - OPEN.Length);
                string value = dataProvider != null ? dataProvider.Get<string>(key) : Globals.Instance.Get<string>(key);
                result.Append(value);
                position = end + CLOSE.Length;
            }
        }

        /// <summary>
        /// The keys the expression reads, each once, in order of first use.
        /// </summary>
        public List<string> Keys(string expression, UIDataProvider dataProvider)
        {
            List<string> keys = new List<string>();
            if (string.IsNullOrEmpty(expression))
            {
                return keys;
            }
            int position = 0;
            while (true)
            {
                int start = expression.IndexOf(OPEN, position, System.StringComparison.Ordinal);
                int end = start < 0 ? -1 : expression.IndexOf(CLOSE, start + OPEN.Length, System.StringComparison.Ordinal);
                if (end < 0)
                {
                    return keys;
                }
                string key = expression.Substring(start + OPEN.Length, end - start - OPEN.Length);
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
                position = end + CLOSE.Length;
            }
        }
    }
}
