namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A condition on resource counts, e.g. "coins>=10 &amp;&amp; keys>0": a side naming a resource is
    /// that resource's current count, other sides are literals.
    /// </summary>
    public class ResourceBoolExpression : ComparisonExpression
    {
        public ResourceBoolExpression(string expr) : base(expr)
        {
        }

        protected override string ResolveOperand(string operand)
        {
            IResourceModel resources = ee.getResourceModel();
            if (resources != null && resources.getResourceByID(operand) != null)
            {
                return resources.getResourceValue(operand).ToString();
            }
            return operand;
        }
    }
}
