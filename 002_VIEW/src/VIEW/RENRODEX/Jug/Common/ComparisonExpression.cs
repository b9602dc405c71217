using System;
using System.Globalization;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Shared evaluation of the two boolean expression kinds: comparisons ("a>=3", "[X]==true")
    /// joined by "&amp;&amp;" and "||", where "&amp;&amp;" binds tighter. Each side of a comparison is turned
    /// into a value by the subclass (a resource count, or a global variable); numbers compare as
    /// numbers, anything else compares as text with == and != only.
    /// </summary>
    public abstract class ComparisonExpression : BaseExpression
    {
        private static readonly string[] comparators = new string[] { "==", "!=", ">=", "<=", ">", "<" };

        protected string expr;

        protected ComparisonExpression(string expr) : base(expr)
        {
            this.expr = expr;
        }

        /// <summary>
        /// The value of one side of a comparison, as text.
        /// </summary>
        protected abstract string ResolveOperand(string operand);

        public override ExpressionResult execute(ExpressionOptions opts = ExpressionOptions.ANY)
        {
            bool any = false;
            foreach (string alternative in expr.Split(new string[] { "||" }, StringSplitOptions.None))
            {
                bool all = true;
                foreach (string term in alternative.Split(new string[] { "&&" }, StringSplitOptions.None))
                {
                    if (!Compare(term.Trim()))
                    {
                        all = false;
                        break;
                    }
                }
                if (all)
                {
                    any = true;
                    break;
                }
            }

            return new ExpressionResult() { boolResult = any, stringResult = any ? "true" : "false", intResult = any ? 1 : 0 };
        }

        private bool Compare(string term)
        {
            foreach (string op in comparators)
            {
                int at = term.IndexOf(op, StringComparison.Ordinal);
                if (at < 0)
                {
                    continue;
                }

                string left = ResolveOperand(term.Substring(0, at).Trim());
                string right = ResolveOperand(term.Substring(at + op.Length).Trim());

                float l, r;
                if (float.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out l) && float.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out r))
                {
                    switch (op)
                    {
                        case "==": return l == r;
                        case "!=": return l != r;
                        case ">=": return l >= r;
                        case "<=": return l <= r;
                        case ">": return l > r;
                        default: return l < r;
                    }
                }

                bool equal = string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
                if (op == "==")
                {
                    return equal;
                }
                if (op == "!=")
                {
                    return !equal;
                }
                UnityEngine.Debug.LogWarning("Expression: cannot order non-numbers in " + term);
                return false;
            }

            // A bare operand holds when it is true or a non-zero number.
            string value = ResolveOperand(term);
            float n;
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out n))
            {
                return n != 0;
            }
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
