using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    /**
     * An interface for the strategy to convert expression syntax into
     * a value for an expression.
     **/
    public interface IExpressionEngine
    {
        /// <summary>
        /// parse returns a BaseExpression, not a value.
        /// </summary>
        BaseExpression parse(string expr);

        IBaseModel[] getModels();

        object[] getActionObjs();

        string getStringValue(string lookup);

        IResourceModel getResourceModel();

        IGlobalVarService getGlobalsService();

        /// <summary>
        /// Models and actions are registered per external domain, and UnregisterDomain takes that
        /// same name.
        /// </summary>
        void RegisterModel(string externalDomain, IBaseModel model);

        void RegisterExternalActions(string externalDomain, object o);

        void UnregisterDomain(string externalDomain);
    }
}
