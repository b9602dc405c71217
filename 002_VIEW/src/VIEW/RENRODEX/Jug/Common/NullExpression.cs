namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// What an empty expression parses to: nothing to do and nothing to check, so it holds
    /// (boolResult true) and carries no value.
    /// </summary>
    public class NullExpression : BaseExpression
    {
        public NullExpression(string expr) : base(expr)
        {
        }

        public override ExpressionResult execute(ExpressionOptions opts = ExpressionOptions.ANY)
        {
            return new ExpressionResult() { boolResult = true };
        }
    }
}
