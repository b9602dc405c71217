namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A condition on global variables, e.g. "[LAST_CORRECT_ANSWER]==true &amp;&amp; [TRIES]&lt;3": each
    /// [KEY] side is the global var service's value for KEY, other sides are literals.
    /// </summary>
    public class GlobalBoolExpression : ComparisonExpression
    {
        public GlobalBoolExpression(string expr) : base(expr)
        {
        }

        protected override string ResolveOperand(string operand)
        {
            if (operand.StartsWith("[") && operand.EndsWith("]"))
            {
                return GlobalExpression.ValueText(ee.getGlobalsService().Get(operand.Substring(1, operand.Length - 2).Trim()));
            }
            return operand;
        }
    }
}
