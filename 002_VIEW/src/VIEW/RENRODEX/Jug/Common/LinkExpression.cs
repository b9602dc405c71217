namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A link to a value object in one of the engine's models, "ID@Table" (e.g. "yo@ScriptContent"):
    /// the first model that has a VO with that id in that table answers. voResult is the VO,
    /// stringResult the linked id (the text as written when no model has the link, such as a
    /// "position@location" label), and boolResult whether the link was found.
    /// </summary>
    public class LinkExpression : BaseExpression
    {
        private string id;
        private string table;
        private string text;

        public LinkExpression(string expr) : base(expr)
        {
            int at = expr.IndexOf('@');
            id = expr.Substring(0, at).Trim();
            table = expr.Substring(at + 1).Trim();
            text = expr;
        }

        public override ExpressionResult execute(ExpressionOptions opts = ExpressionOptions.ANY)
        {
            ExpressionResult result = new ExpressionResult() { stringResult = text };
            foreach (IBaseModel model in ee.getModels())
            {
                if (model == null)
                {
                    continue;
                }
                IBaseVO vo = model.getVOByID(id, table);
                if (vo != null)
                {
                    result.voResult = vo;
                    result.stringResult = id;
                    result.boolResult = true;
                    break;
                }
            }
            return result;
        }
    }
}
