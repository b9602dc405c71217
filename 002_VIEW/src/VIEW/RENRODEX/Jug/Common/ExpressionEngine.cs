/*
 * Implements action expressions. Text such as "name(arg1,arg2);other()" is parsed once into
 * function names, each with up to four string arguments. Executing it invokes each named method by
 * reflection, looked up first on the expression object itself, where the Actions region lives,
 * then on the action objects registered with the engine. A method runs only if it carries
 * EEAction. Every action receives the options name as its first string; grant_resources and
 * if_resource_matches parse their arguments through ee, so expressions nest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Text;
using System.Linq;
using VIEW.RENRODEX.Common.Model;
using System.Reflection;

namespace VIEW.RENRODEX.Jug.Common 
{
    /// <summary>
    /// Marker attribute; FindMethod refuses to invoke any public method that lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class EEAction : System.Attribute
    {

    }

    public class ActionExpression : BaseExpression
    {
        /// <summary>
        /// One entry per statement, in source order: the function name, then up to four raw
        /// argument strings, null where absent.
        /// </summary>
        private List<Tuple<string,string,string,string,string>> dataMap = new List<Tuple<string, string, string, string, string>>();

        /// <summary>
        /// Each ';'-separated statement uses its first '(' and last ')' as the argument bounds, so
        /// inner parentheses survive. "grant_resources(gold+5,gems+1)" is marked as
        /// "grant_resources{gold+5,gems+1}", split into the name and "gold+5,gems+1", then split at
        /// commas into two arguments. Text after the closing parenthesis is dropped, as are
        /// arguments beyond the fourth.
        /// </summary>
        public ActionExpression(string expr) : base(expr)
        {
            string[] stmts = expr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in stmts)
            {
                if (s.Trim().Length == 0)
                {
                    continue;
                }
                int lIndex = s.IndexOf("(");
                int rIndex = s.LastIndexOf(")");
                string parentFreeStmt = s.Remove(lIndex,1).Insert(lIndex,"{");
                // Each replacement keeps the length unchanged, so rIndex, taken before the first
                // edit, still points at the last ')'.
                parentFreeStmt = parentFreeStmt.Remove(rIndex, 1).Insert(rIndex, "}");

                //split at braces
                string[] conceptData = parentFreeStmt.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                if (conceptData.Length < 1)
                {
                    UnityEngine.Debug.LogError("Error parsing Action Expression: need at least function name");
                    continue;
                }
                string funcName = conceptData[0].Trim();
                string[] funcArgs = null;
                string s1 = null;
                string s2 = null;
                string s3 = null;
                string s4 = null;
                if (conceptData.Length > 1)
                {
                    string argsStr = conceptData[1];
                    //if there's no actual parameters, like this:  funcName()
                    //go directly to end of loop and add no args

                    if (!string.IsNullOrEmpty(argsStr))
                    {
                        char[] splitChars;
                        // When an argument contains a call, commas inside that call must not split
                        // the outer list, so top-level commas become '^' first.
                        // "x>1,grant_resources(a+1,b+1)" becomes "x>1^grant_resources(a+1,b+1)"
                        // and splits into two arguments.
                        if (argsStr.IndexOf("(") != -1)
                        {
                            argsStr = convertCommas(argsStr);
                            splitChars = new char[] { '^' };
                        }
                        else
                        {
                            splitChars = new char[] { ',' };
                        }
                        funcArgs = argsStr.Split(splitChars , StringSplitOptions.RemoveEmptyEntries);
                    }
                }

                if (funcArgs != null)
                {
                    if (funcArgs.Length > 0)
                    {
                        s1 = funcArgs[0];
                    }

                    if (funcArgs.Length > 1)
                    {
                        s2 = funcArgs[1];
                    }

                    if (funcArgs.Length > 2)
                    {
                        s3 = funcArgs[2];
                    }

                    if (funcArgs.Length > 3)
                    {
                        s4 = funcArgs[3];
                    }
                }

                dataMap.Add(new Tuple<string, string, string, string, string>(funcName, s1,s2,s3,s4));
            }
        }

        /// <summary>
        /// Each '(' sets a flag and each ')' clears it; commas are replaced only while the flag is
        /// clear. Null or empty input returns null.
        /// </summary>
        private string convertCommas(string strParams)
        {
            string s = null;
            if (!string.IsNullOrEmpty(strParams))
            {
                bool isFuncPushed = false;
                StringBuilder sb = new StringBuilder(strParams);
                for (int i = 0; i < sb.Length; i++)
                {
                    switch (sb[i])
                    {
                        case ',':
                            if (!isFuncPushed)
                            {
                                sb[i] = '^';
                            }
                            break;
                        case '(':
                            isFuncPushed = true;
                            break;
                        case ')':
                            isFuncPushed = false;
                            break;
                    }
                }
                s = sb.ToString();
            }
            return s;
        }

        /// <summary>
        /// Runs the statements in order and returns the result of the last method found and
        /// invoked. A statement whose method is missing, unmarked or throwing leaves the previous
        /// result, which starts as a false result. Every call gets five strings: the options name,
        /// then the four argument slots with null for unused ones. A method with another parameter
        /// count throws, and the exception is logged.
        /// </summary>
        public override ExpressionResult execute(ExpressionOptions options = ExpressionOptions.ANY)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };

            foreach (Tuple<string,string,string,string,string> fa in dataMap)
            {
                string func = fa.Item1;
                string s1 = fa.Item2;
                string s2 = fa.Item3;
                string s3 = fa.Item4;
                string s4 = fa.Item5;
            
                if (string.IsNullOrEmpty(func))
                {
                    UnityEngine.Debug.LogError("Error executing Action Expression: function name is empty");
                    continue;
                }

                List<string> paramList = new List<string>();
                // Passed as the enum name; grant_resources parses it back with Enum.Parse.
                paramList.Add(options.ToString());
                paramList.Add(s1);
                paramList.Add(s2);
                paramList.Add(s3);
                paramList.Add(s4);

                if (paramList.Count == 0)
                    paramList = null;

                string paramStr = (paramList == null) ? string.Empty : string.Join(", ", paramList.ToArray());
                UnityEngine.Debug.Log("Executing Action Expression: "+func+"("+paramStr+")");
           

                try
                {
                    // Now attempt to find the function we're trying to invoke, supporting method invocation
                    // on the expression engine itself (where all actions get written), but 
                    // also supporting special cases where method invocations out on external modules such as
                    // the AudioModel.

                    FindMethodParams fmp = FindMethod(func);

                    if (fmp != null)
                    {
                        // A method returning anything other than an ExpressionResult yields null
                        // here through the as cast.
                        result = fmp.mi.Invoke(fmp.ob, paramList.ToArray()) as ExpressionResult;
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Expression engine: could not find method " + func + " for Action Expression.  Is it registered and has an EEAction attribute?");
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up a public method by name on this expression first, then on the engine's action
        /// objects in the order getActionObjs returns them. The search stops at the first object
        /// exposing that name, and the EEAction check applies to that method alone. Returns null
        /// when nothing matches or the match is unmarked.
        /// </summary>
        private FindMethodParams FindMethod(string funcName)
        {
            // first, attempt to see if the function being invoked exists on the expression engine itself
            object outObj = this;
            MethodInfo outMethod = GetType().GetMethod(funcName);

            // if no such method found on the expression engine, look for an external method elsewhere (e.g registered
            // module with an action exceuted via the expression engine)
            if ( outMethod == null )
            {
                object[] actionObjs = ee.getActionObjs();
                if (actionObjs.Length > 0)
                {
                    foreach (object item in actionObjs)
                    {
                        outMethod = item.GetType().GetMethod(funcName);
                        outObj = item;
                        if (outMethod != null)
                        {
                            break;
                        }
                    }
                }
            }

            // if we didn't find it we're done
            if ( outMethod == null )
            {
                return null;
            }

            // ensure permissions mofo
            if (Attribute.IsDefined(outMethod, typeof(EEAction)))
            {
                return new FindMethodParams() { mi = outMethod, ob = outObj };
            }
            else
            {
                return null;
            }
        }


        private class FindMethodParams
        {
            public MethodInfo mi   { get; set; }
            public object ob { get; set; }
        }

    #region Actions

        [EEAction]
        public ExpressionResult grant_resources(string optionsStr, string resourceExpr1, string resourceExpr2 = null, string resourceExpr3 = null, string resourceExpr4 = null)
        {
            ExpressionResult result = new ExpressionResult();
            // The options name is parsed ignoring case. Any option other than GET_AS_REQUIREMENTS
            // becomes GRANT_RESOURCES, and only the requirements mode starts an output list.
            ExpressionOptions options = (ExpressionOptions)Enum.Parse(typeof(ExpressionOptions),optionsStr,true);
            if (options != ExpressionOptions.GET_AS_REQUIREMENTS)
            {   options = ExpressionOptions.GRANT_RESOURCES; }
            else
            {   result.requirementsResult = new List<ResourceRequirement>(); }

            ExpressionResult resourceReward1 = null;
            ExpressionResult resourceReward2 = null;
            ExpressionResult resourceReward3 = null;
            ExpressionResult resourceReward4 = null;

            // Each argument is parsed by the engine as its own expression and run with the same
            // options; absent later arguments are skipped.
            resourceReward1 = ee.parse(resourceExpr1).execute(options);
            if (resourceExpr2 != null)
            {   resourceReward2 = ee.parse(resourceExpr2).execute(options); }

            if (resourceExpr3 != null)
            {   resourceReward3 = ee.parse(resourceExpr3).execute(options); }

            if (resourceExpr4 != null)
            {   resourceReward4 = ee.parse(resourceExpr4).execute(options); }

            // In requirements mode the sub-results' requirement lists are joined in argument
            // order: two unmet resources from the first argument and one from the third give a
            // list of three.
            if (resourceReward1 != null && resourceReward1.requirementsResult != null && resourceReward1.requirementsResult.Count>0)
            { result.requirementsResult.AddRange(resourceReward1.requirementsResult); }

            if (resourceReward2 != null && resourceReward2.requirementsResult != null && resourceReward2.requirementsResult.Count >0)
            { result.requirementsResult.AddRange(resourceReward2.requirementsResult); }

            if (resourceReward3 != null && resourceReward3.requirementsResult != null && resourceReward3.requirementsResult.Count>0)
            { result.requirementsResult.AddRange(resourceReward3.requirementsResult); }

            if (resourceReward4 != null && resourceReward4.requirementsResult != null && resourceReward4.requirementsResult.Count>0)
            { result.requirementsResult.AddRange(resourceReward4.requirementsResult); }

            return result;
        }

        /// <summary>
        /// Succeeds only for a new id. An existing resource gives false; otherwise a hidden
        /// resource with count 0 is created and the model's own success flag is returned. Arguments
        /// after the id are ignored.
        /// </summary>
        [EEAction]
        public ExpressionResult create_resource(string optionsStr, string resourceID, string resourceExpr2 = null, string resourceExpr3 = null, string resourceExpr4 = null)
        {
            ExpressionResult result = new ExpressionResult();
            IResourceModel resourceModel = ee.getResourceModel();

            ResourceVO outVO = resourceModel.getResourceByID(resourceID);

            if ( outVO != null )
            {
                result.boolResult = false; // we failed to create the resource since it already exists!
            }
            else
            {
                ResourceVO newVO = new ResourceVO();
                newVO.id = resourceID;
                newVO.displayType = "hidden";
                newVO.currentCount = 0;
                result.boolResult = resourceModel.createResource(newVO); // i.e. let the caller know if we succeeded
            }
            return result;
        }


        /// <summary>
        /// Sets an existing resource's count from text with Convert.ToInt32, so "12" gives 12. An
        /// unknown id gives false; non-numeric text throws, and execute catches and logs that.
        /// </summary>
        [EEAction]
        public ExpressionResult set_resource(string optionsStr, string resourceID, string resourceValue, string dummy1=null, string dummy2=null)
        {
            ExpressionResult result = new ExpressionResult();
            IResourceModel resourceModel = ee.getResourceModel();
            
            ResourceVO outVO = resourceModel.getResourceByID(resourceID);
            
            if ( outVO != null )
            {
                outVO.currentCount = Convert.ToInt32(resourceValue);
                result.boolResult = true;
            }
            else
            {
                result.boolResult = false;
            }
            return result;
        }


        [EEAction]
        public ExpressionResult goto_quest(string optionsStr, string questID, string dummy1 = null, string dummy2 = null, string dummy3 = null)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };

            return result;
        }

        /// <summary>
        /// Evaluates the condition through the engine and runs the true or false action expression
        /// to match; an empty condition runs neither. The returned result is false on every path,
        /// whatever the branch produced.
        /// </summary>
        [EEAction]
        public ExpressionResult if_resource_matches(string optionsStr, string resourceBoolExpr, string trueActionExpr = null, string falseActionExpr = null, string dummy1 = null)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };

            if ( !string.IsNullOrEmpty(resourceBoolExpr) )
            {
                bool outBool = ee.parse(resourceBoolExpr).execute().boolResult;

                if ( outBool )
                {
                    if ( !string.IsNullOrEmpty(trueActionExpr) )
                    {
                        ee.parse(trueActionExpr).execute();
                    }

                }
                else
                {
                    if ( !string.IsNullOrEmpty(falseActionExpr) )
                    {
                        ee.parse(falseActionExpr).execute();
                    }
                }
            }

            return result;
        }

    #endregion
    }
}
