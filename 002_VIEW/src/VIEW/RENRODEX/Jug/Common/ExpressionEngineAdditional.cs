/*
 * Provides the expression engine. parse picks an expression class from the operators found in the
 * text, caches it by exact text and gives it a back-reference to the engine; the caller then runs
 * execute on it for an ExpressionResult. The engine also exposes the injected objectives and
 * resource models, a string lookup and a globals service. Subsystems register external models and
 * action objects under a domain name and later remove them by that domain. Cached expressions are
 * shared, so parsing the same text twice returns the same object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Linq;
using VIEW.RENRODEX.Common.Model;
 
namespace VIEW.RENRODEX.Jug.Common 
{
    public class ResourceRequirement
    {
        public ResourceRequirement() { }
        public ResourceVO vo { get; set; }
        public int amount { get; set; }
        public string operation { get; set; }

        // i.e. the requirement is met.  If I never was true in the history of this object, the callee SHOULD never reference me.
        // This is because when I return true the granter doesn't need to check me, ever
        public bool isMet { get; set; }
    }

    /// <summary>
    /// Carries whichever typed result an expression produces. Fields an expression does not set
    /// keep their defaults, and requirementsResult stays null unless an expression creates it.
    /// </summary>
    public class ExpressionResult
    {
        public ExpressionResult() { }
        public bool boolResult { get; set; }
        public string stringResult { get; set; }
        public int intResult { get; set; }
        public float floatResult { get; set; }

        public IBaseVO voResult { get; set; } // i.e. NOT even a particular VO but the base class the VO implements

        public List<ResourceRequirement> requirementsResult { get; set; }
        /// <summary>
        /// Lists the requirement ids: requirements for gold and gems give "MISSING : gold, gems, ",
        /// and without a list only the prefix remains.
        /// </summary>
        public override string ToString()
        {
            string strLog = "MISSING : ";
            if (requirementsResult != null)
            {
                foreach (var rr in requirementsResult)
                {
                    strLog += rr.vo.id + ", ";
                }
            }

            return strLog;
        }

    }

    /// <summary>
    /// Base for all parsed expressions. The text is ignored here, ExpressionEngine.parse fills in
    /// ee, and the default execute returns null.
    /// </summary>
    public class BaseExpression
    {
        public BaseExpression(string e) { }


        public IExpressionEngine ee { get; set; }

        public virtual ExpressionResult execute(ExpressionOptions opts = ExpressionOptions.ANY)
        { return null; }
    }

    public class ExpressionEngine : IExpressionEngine
    {
        /// <summary>
        /// Keyed by exact expression text, spaces included; null and empty text is never stored.
        /// </summary>
        private Dictionary<string, BaseExpression> expressionCache = new Dictionary<string, BaseExpression>();

        // External models registered by external sub systems
        private Dictionary<string, List<IBaseModel>> externalModels = new Dictionary<string, List<IBaseModel>>();
        /// <summary>
        /// Maps a domain name to the objects whose EEAction methods ActionExpression may call; a
        /// domain can hold several objects.
        /// </summary>
        private Dictionary<string, List<object>> externalActionObjs = new Dictionary<string, List<object>>();


        public ExpressionEngine() { }


        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IObjectivesModel objectives { get; set; }

        [Inject]
        public IResourceModel resourceModel { get; set; }

        [Inject]
        public IStringIndirectionService stringService { get; set; }

        [Inject]
        public IGlobalVarService globalsService { get; set; }

        /// <summary>
        /// The objectives and resource models come first, then every registered external model; a
        /// model registered twice appears twice.
        /// </summary>
        public IBaseModel[] getModels()
        { 
            List<IBaseModel> allModels = new List<IBaseModel>();
            allModels.Add(objectives);
            allModels.Add(resourceModel);

            // Grab all the external models: note we use .Value as we're interested in each model
            // and not a list of models coming from single subsystems
            foreach ( var list in externalModels )
            {
                allModels.AddRange(list.Value);
            }

            return allModels.ToArray();
        }

        public object[] getActionObjs()
        {
            List<object> objs = new List<object>();
            foreach (var list in externalActionObjs)
            {
                objs.AddRange(list.Value);
            }
            return objs.ToArray();
        }

        public IResourceModel getResourceModel()
        { return resourceModel; }


        public IGlobalVarService getGlobalsService()
        { return globalsService; }


        public string getStringValue(string lookup)
        { return stringService.Get(lookup);}

        // \begin external model support
        public void RegisterModel(string externalDomain, IBaseModel model)
        {
            // Appends to the domain's list and creates the list on first use; the same model can
            // be added more than once.
            if ( externalModels.ContainsKey(externalDomain) )
            {
                externalModels[externalDomain].Add(model);
            }
            else
            {
                externalModels.Add(externalDomain, new List<IBaseModel>() { model });
            }
        }

        public void RegisterExternalActions(string externalDomain, object o)
        {
            if (externalActionObjs.ContainsKey(externalDomain))
            {
                externalActionObjs[externalDomain].Add(o);
            }
            else
            {
                externalActionObjs.Add(externalDomain, new List<object>() { o });
            }
        }

        /// <summary>
        /// Removes both the models and the action objects of the domain; an unknown domain changes
        /// nothing.
        /// </summary>
        public void UnregisterDomain(string externalDomain)
        {
            if ( externalModels.ContainsKey(externalDomain) )
            {
                externalModels.Remove(externalDomain);
            }

            if (externalActionObjs.ContainsKey(externalDomain))
            {
                externalActionObjs.Remove(externalDomain);
            }
        }
        // \endexternal model support

        public BaseExpression parse(string expr)
        {
            // The first matching rule picks the class, in this order: null or empty, any
            // parenthesis, brackets with a comparison or logical operator, brackets alone, an
            // arithmetic operator, a comparison or logical operator, then '@'. So "gold+5" becomes
            // a ResourceExpression and "gold>5" a ResourceBoolExpression. "gold-1>5" becomes a
            // ResourceExpression, because arithmetic is tested before comparison. Text matching no
            // rule returns null and is not cached.
            bool exprNull = string.IsNullOrEmpty(expr);

            if (!exprNull && expressionCache.ContainsKey(expr))
            {
                return expressionCache[expr];
            }

            BaseExpression be = null;


            if ( exprNull )
            {
                // A NullExpression is built fresh on each call and never cached.
                be = new NullExpression(expr);
            }

            else if ( expr.ContainsAny(actionOperators) )
            {
                be = new ActionExpression(expr);
            }
            else if ( expr.ContainsAny(globalIndicators) && expr.ContainsAny(boolOperators))
            {
                be = new GlobalBoolExpression(expr);
            }
            else if (expr.ContainsAny(globalIndicators))
            {
                be = new GlobalExpression(expr);
            }
            else if ( expr.ContainsAny(resourceOperators) )
            {
                be = new ResourceExpression(expr);
            }
            else if ( expr.ContainsAny(boolOperators) )
            {
                be = new ResourceBoolExpression(expr);
            }
            else if (expr.ContainsAny(linkOperators))
            {
                be = new LinkExpression(expr);
            }

            if ( be != null )
            {
                be.ee = this;
                if ( !exprNull )
                {
                    expressionCache.Add(expr, be);
                }
            }


            return be;
        }

        #region Globals
        /// <summary>
        /// Each list is tested by plain substring search, so "-" also matches a negative number.
        /// </summary>
        private static string[] resourceOperators = new string[]
										    { 
												"+", "-", "*", "/"
										    };

        private static string[] boolOperators = new string[] 
		                                            {
												        "||", 
												        "&&",
												        "==", ">", "<", ">=", "<=",
												        "!="
		                                            };

        private static string[] actionOperators = new string[]
		                                              {
                                                            "(",")"
		                                              };

        private static string[] linkOperators = new string[]
                                                        {
                                                            "@"
                                                        };

        private static string[] globalIndicators = new string[]
                                                        {
                                                            "[", "]"
                                                        };
        #endregion globals
    }

	public static class ExpressionEngineUtils
	{
		/// <summary>
		/// True as soon as one test string occurs anywhere in str; an empty test list gives false.
		/// </summary>
		public static bool ContainsAny (this string str, string[] testStrs)
		{
			foreach (string test in testStrs)
			{
                if (str.Contains(test))
                    return true;
			}
		    return false;
		}
	}
}
