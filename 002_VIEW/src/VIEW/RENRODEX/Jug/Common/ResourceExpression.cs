using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A change to one resource: "ID+N", "ID-N", "ID*N" or "ID/N", e.g. "coins-10" for a price or
    /// "hat+1" for a reward. The change is applied only with GRANT_RESOURCES (and undone with
    /// REVOKE_RESOURCES); every other option only works it out. A change that would leave the
    /// resource below zero is refused, so boolResult says whether it can be (or was) applied, and
    /// intResult is the count it gives. GET_AS_REQUIREMENTS reports it as one ResourceRequirement.
    /// </summary>
    public class ResourceExpression : BaseExpression
    {
        private static readonly char[] operators = new char[] { '+', '-', '*', '/' };

        private string resourceID;
        private char op;
        private int amount;
        private bool valid;

        public ResourceExpression(string expr) : base(expr)
        {
            string e = expr.Trim();
            // The first operator after the id's first character, so an id never starts empty.
            int at = e.Length > 1 ? e.IndexOfAny(operators, 1) : -1;
            if (at > 0)
            {
                resourceID = e.Substring(0, at).Trim();
                op = e[at];
                valid = int.TryParse(e.Substring(at + 1).Trim(), out amount);
            }
            if (!valid)
            {
                UnityEngine.Debug.LogError("Resource expression must look like id+count: " + expr);
            }
        }

        private static int Apply(int current, char op, int amount)
        {
            switch (op)
            {
                case '+': return current + amount;
                case '-': return current - amount;
                case '*': return current * amount;
                default: return amount == 0 ? -1 : current / amount;
            }
        }

        private static char Inverse(char op)
        {
            switch (op)
            {
                case '+': return '-';
                case '-': return '+';
                case '*': return '/';
                default: return '*';
            }
        }

        public override ExpressionResult execute(ExpressionOptions opts = ExpressionOptions.ANY)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };
            if (!valid)
            {
                return result;
            }

            IResourceModel resources = ee.getResourceModel();
            ResourceVO vo = resources.getResourceByID(resourceID);
            if (vo == null)
            {
                UnityEngine.Debug.LogWarning("Resource expression names an unknown resource: " + resourceID);
                return result;
            }

            int current = vo.currentCount;
            int next = Apply(current, opts == ExpressionOptions.REVOKE_RESOURCES ? Inverse(op) : op, amount);
            bool possible = next >= 0;

            result.boolResult = possible;
            result.intResult = next;
            result.floatResult = next;
            result.stringResult = next.ToString();

            if (opts == ExpressionOptions.GET_AS_REQUIREMENTS)
            {
                result.requirementsResult = new List<ResourceRequirement>()
                {
                    new ResourceRequirement() { vo = vo, amount = amount, operation = op.ToString(), isMet = possible }
                };
            }
            else if (possible && (opts == ExpressionOptions.GRANT_RESOURCES || opts == ExpressionOptions.REVOKE_RESOURCES))
            {
                result.boolResult = resources.modifyResource(resourceID, next - current);
            }

            return result;
        }
    }
}
