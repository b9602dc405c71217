using System.Text.RegularExpressions;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Text with global variables in brackets, e.g. "Well done [PLAYER_NAME]!". Each [KEY] is
    /// replaced by the value the global var service holds for KEY (empty when it holds none). When
    /// the whole expression is one [KEY], the typed results carry that variable's value too.
    /// </summary>
    public class GlobalExpression : BaseExpression
    {
        private static readonly Regex variable = new Regex(@"\[([^\[\]]+)\]");

        private string expr;

        public GlobalExpression(string expr) : base(expr)
        {
            this.expr = expr;
        }

        public override ExpressionResult execute(ExpressionOptions opts = ExpressionOptions.ANY)
        {
            ExpressionResult result = new ExpressionResult();
            IGlobalVarService globals = ee.getGlobalsService();

            result.stringResult = variable.Replace(expr, m => ValueText(globals.Get(m.Groups[1].Value.Trim())));

            Match whole = variable.Match(expr.Trim());
            if (whole.Success && whole.Length == expr.Trim().Length)
            {
                GlobalVar gv = globals.Get(whole.Groups[1].Value.Trim());
                if (gv != null)
                {
                    result.boolResult = gv.theType == typeof(bool) ? gv.boolVar : gv.theType == typeof(int) ? gv.intVar != 0 : gv.theType == typeof(float) ? gv.floatVar != 0 : !string.IsNullOrEmpty(gv.stringVar);
                    result.intResult = gv.theType == typeof(float) ? (int)gv.floatVar : gv.intVar;
                    result.floatResult = gv.theType == typeof(int) ? gv.intVar : gv.floatVar;
                    if (gv.theType == typeof(string))
                    {
                        int i;
                        float f;
                        if (int.TryParse(gv.stringVar, out i))
                        {
                            result.intResult = i;
                        }
                        if (float.TryParse(gv.stringVar, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                        {
                            result.floatResult = f;
                        }
                    }
                }
            }
            else
            {
                result.boolResult = true;
            }

            return result;
        }

        /// <summary>
        /// The text of a global var of whichever type it holds; empty for none.
        /// </summary>
        public static string ValueText(GlobalVar gv)
        {
            if (gv == null)
            {
                return string.Empty;
            }
            if (gv.theType == typeof(bool))
            {
                return gv.boolVar ? "true" : "false";
            }
            if (gv.theType == typeof(int))
            {
                return gv.intVar.ToString();
            }
            if (gv.theType == typeof(float))
            {
                return gv.floatVar.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return gv.stringVar ?? string.Empty;
        }
    }
}
