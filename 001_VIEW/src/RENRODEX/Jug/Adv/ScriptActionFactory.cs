/*
 * Turns a script element's action name and raw parameter strings into a ready action object. The
 * static service properties are filled by ScriptElementVO.action just before each Create call and
 * copied onto the new action, so they must be set first. For each parameter string, the concrete
 * action's static GetActionParamType gives the expected type. The string is then resolved by the
 * expression engine, by model lookups by ID, or by parsing. Failed lookups log a content warning
 * and store null or a sentinel in the ScriptActionParam instead of throwing. The action is built
 * through Activator from the element's actor plus one ScriptActionParam per string.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public static class ScriptActionFactory
	{
        /// <summary>
        /// These static properties are shared by every Create call, so each call sees whatever was
        /// assigned last.
        /// </summary>
        public static IResourceModel resourceModel { get; set; }
        public static IExpressionEngine ee { get; set; }
        public static IAdvModel model { get; set; }
        public static IQuestModel questModel { get; set; }
        public static IEventDispatcher dispatcher { get; set; }
        public static IPopupFactoryService popupFactoryService { get; set; }
        public static IGlobalVarService globalsService { get; set; }
        public static IObjectScaleService objectScaleService { get; set; }
        public static IStringIndirectionService stringIndirectionService { get; set; }
        public static GameObject contextView { get; set; }

        /// <summary>
        /// Unknown names return null. ScriptElementVO.actionIsInput also uses this map to classify
        /// elements without building their action.
        /// </summary>
        public static System.Type GetTypeFromActionName(string actionName)
        {
            switch(actionName)
            {
                case "focus": return typeof(ScriptActionFocus);
                case "follow": return typeof(ScriptActionFollow);
                case "look_at": return typeof(ScriptActionLookAt);
                case ScriptActionDelay.ActionKey: return typeof(ScriptActionDelay);
                case "unfollow": return typeof(ScriptActionUnfollow);
                case "input_choice": return typeof(ScriptActionInputChoice);
                case "input_wordscramble": return typeof(ScriptActionInputWordScramble);
                case "item_pickup_trigger": return typeof(ScriptActionItemPickupTrigger);
                case "navigate": return typeof(ScriptActionNavigate);
                case "prompt": return typeof(ScriptActionPrompt);
                case "prompt_correction": return typeof(ScriptActionPromptCorrection);
                case "spawn_item": return typeof(ScriptActionSpawnItem);
                case "rhythm": return typeof(ScriptActionRhythm);
                case "system_message": return typeof(ScriptActionSystemMessage);
                case "play_animation": return typeof(ScriptActionPlayAnimation);
                case ScriptActionDummy.ActionKey: return typeof(ScriptActionDummy);
                case "inventory_choice": return typeof(ScriptActionInventory);
                case "menu": return typeof(ScriptActionMenu);
                case "highlight": return typeof(ScriptActionHighlight);
                case "feedback": return typeof(ScriptActionFeedback);
                case "input_sorting": return typeof(ScriptActionInputSorting);
                default: return null;
            }
        }

        /// <summary>
        /// Counts elements whose action is one of four question-type names. For example, [prompt,
        /// input_choice, delay, input_sorting] gives 2, and unknown names are never counted.
        /// </summary>
        public static int GetQuestionCount(List<ScriptElementVO> evos) {
            int count = 0;
            foreach (var evo in evos) {
                if (evo.actionStr == "input_choice") {
                    count++;
                } else if (evo.actionStr == "input_wordscramble") {
                    count++;
                } else if (evo.actionStr == "inventory_choice") {
                    count++;
                } else if (evo.actionStr == "input_sorting") {
                    count++;
                }
            }
            return count;
        }

        // Super Simple for now
        public static ScriptActionBase Create(ScriptElementVO element, string actionName, params string[] paramStrings)
        {
            System.Type scriptClass = GetTypeFromActionName(actionName);
           
            List<object> argList = new List<object> ();
            // The actor comes first because every action constructor takes it before the five
            // parameters.
            argList.Add(element.actor);

            // Every string, even an empty one, adds one ScriptActionParam. The argument count is
            // therefore always 1 plus paramStrings.Length, which is six for the five strings from
            // ScriptElementVO.
            for (int i = 0 ; i < paramStrings.Length ; ++i)
            {   String curParam = paramStrings[i];
                ScriptActionParam scriptParam = new ScriptActionParam();

                // A null or empty string skips the type lookup and passes an empty
                // ScriptActionParam.
                if (!string.IsNullOrEmpty(curParam))
                {
                    // can be expressions?
                    bool usesExpressions = curParam.Contains("@");
                    // "[" triggers the expression engine only for string, float, int and bool
                    // parameters; actor, content, list and item parameters react to "@" alone.
                    bool usesIndirectString = curParam.Contains("[");

                    // Calls the concrete class's static GetActionParamType with the zero-based
                    // index, so param1 is index 0.
                    System.Type paramType = scriptClass.GetMethod("GetActionParamType", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { i }) as System.Type;

                    // Shared by the branches below; each branch reassigns it before reading.
                    ExpressionResult result = null;

                    // A null type leaves this parameter as an empty ScriptActionParam.
                    if (paramType != null)
                    {
                        // The branches are tried in order and ask whether the declared type can
                        // hold the value type, so a declared type of object would be taken by this
                        // first branch.
                        if (paramType.IsAssignableFrom(typeof(ActorVO)))
                        {
                            ActorVO actor = null;

                            if (usesExpressions)
                            {
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    actor = result.voResult as ActorVO;
                                }
                            } else
                            {
                                // A plain string is treated as an actor ID.
                                actor = model.getActorByID(curParam);
                            }
                            scriptParam.Actor = actor;
                            // A parameter of "player", in any letter case, may resolve to no actor
                            // without a warning.
                            if (actor == null && curParam.ToLower() != "player") {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: Actor can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(string)))
                        {
                            String stringValue = null;

                            if (usesExpressions || usesIndirectString)
                            {
                                // If the engine returns no result, the raw text is used as the
                                // value, so only a null stringResult leads to the warning below.
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    stringValue = result.stringResult;
                                } else
                                {   // assign raw pure string
                                    stringValue = curParam;
                                }
                            } else
                            {
                                stringValue = curParam;
                            }

                            scriptParam.String = stringValue;
                            if (stringValue == null)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: string can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(float)))
                        {
                            // float.MinValue is the value left when an expression gives no result.
                            float floatValue = float.MinValue;
                            bool res = false;

                            if (usesExpressions || usesIndirectString)
                            {
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    floatValue = result.floatResult;
                                    res = true;
                                }
                            }
                            else
                            {
                                // Uses the invariant culture with thousands separators allowed, so
                                // "1,500.5" parses as 1500.5. A bad literal makes TryParse write
                                // 0, not float.MinValue, and only the res check below reports it.
                                res = float.TryParse(curParam, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out floatValue);
                            }

                            scriptParam.Float = floatValue;
                            if (floatValue == float.MinValue || !res)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: float can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(int)))
                        {
                            // int.MinValue is the value left when an expression gives no result.
                            int intValue = int.MinValue;
                            bool res = false;

                            if (usesExpressions || usesIndirectString)
                            {
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    intValue = result.intResult;
                                    res = true;
                                }
                            } else
                            {
                                // Unlike the float case, this overload parses with the current
                                // culture; a failure writes 0.
                                res = int.TryParse(curParam, out intValue);
                            }

                            scriptParam.Integer = intValue;
                            if (intValue == int.MinValue || !res)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: integer can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(bool))) {
                            // Booleans have no sentinel, so only res tells a parsed false apart
                            // from a failure.
                            bool boolValue = false;
                            bool res = false;

                            if (usesExpressions || usesIndirectString)
                            {
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    boolValue = result.boolResult;
                                    res = true;
                                }
                            } else
                            {
                                // Accepts "true" or "false" in any letter case, which covers the
                                // "True" and "False" that the test helper Param(bool) writes.
                                res = bool.TryParse(curParam, out boolValue);
                            }

                            scriptParam.Boolean = boolValue;
                            if (!res)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: boolean can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(ScriptContentVO)))
                        {
                            ScriptContentVO scriptContent = null;

                            if (usesExpressions)
                            {
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    scriptContent = result.voResult as ScriptContentVO;
                                }
                            } else
                            {
                                // A plain string is treated as a script content ID.
                                scriptContent = model.getScriptContentByID(curParam);
                            }

                            scriptParam.ScriptContent = scriptContent;
                            if (scriptContent == null)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: ScriptContent can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(ResourceVO)))
                        {
                            // Resources are matched only by exact ID, with no expression support,
                            // and List.Find returns the first match.
                            scriptParam.resource = resourceModel.resources.Find(item => item.id == curParam);
                            if (scriptParam.resource == null)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: ResourceVO can not be found from param: " + curParam);
                            }
                        } else if (paramType.IsAssignableFrom(typeof(List<ScriptContentVO>)))
                        {
                            List<ScriptContentVO> scriptContents = new List<ScriptContentVO>();
                            // IDs are separated by "|" and empty entries are dropped, so "a||b"
                            // yields a and b. IDs that do not resolve are left out with a warning,
                            // so the list can be shorter than the input. The "@" test covers the
                            // whole string, but each ID is evaluated on its own.
                            string[] ids = curParam.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string id in ids)
                            {
                                ScriptContentVO scriptContent = null;
                              
                                if (usesExpressions)
                                {
                                    result = ee.parse(id).execute();

                                    if (result != null)
                                    {
                                        scriptContent = result.voResult as ScriptContentVO;
                                    }
                                }
                                else
                                {
                                    scriptContent = model.getScriptContentByID(id);
                                }

                                if (scriptContent != null)
                                {
                                    scriptContents.Add(scriptContent);
                                }
                                else
                                {
                                    Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: ScriptContent can not be found from param: " + id);
                                }
                            }
                            scriptParam.ScriptContents = scriptContents;
                        } else if (paramType.IsAssignableFrom(typeof(List<List<ScriptContentVO>>)))
                        {
                            List<List<ScriptContentVO>> categories = new List<List<ScriptContentVO>>();
                            // Rounds are split on "||" before IDs are split on "|". For example
                            // "a|b||c" gives two lists, [a, b] and [c], and unresolved IDs are
                            // dropped from their round.
                            string[] rounds = curParam.Split(new string[] {"||"}, System.StringSplitOptions.RemoveEmptyEntries);

                            foreach (string round in rounds)
                            {
                                List<ScriptContentVO> contents = new List<ScriptContentVO>();
                                string[] ids = round.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                foreach (string id in ids)
                                {
                                    ScriptContentVO scriptContent = null;

                                    if (usesExpressions)
                                    {
                                        result = ee.parse(id).execute();

                                        if (result != null)
                                        {
                                            scriptContent = result.voResult as ScriptContentVO;
                                        }
                                    }
                                    else
                                    {
                                        scriptContent = model.getScriptContentByID(id);
                                    }

                                    if (scriptContent != null)
                                    {
                                        contents.Add(scriptContent);
                                    }
                                    else
                                    {
                                        // This warning prints the whole round string, not the
                                        // single ID that failed.
                                        Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: ScriptContent can not be found from param: " + round);
                                    }
                                }
                                categories.Add(contents);
                            }

                            scriptParam.categories = categories;
                        } else if (paramType.IsAssignableFrom(typeof(ScriptItemVO)))
                        {
                            ScriptItemVO scriptItem = null;

                            if (usesExpressions)
                            {
                                result = ee.parse(curParam).execute();

                                if (result != null)
                                {
                                    scriptItem = result.voResult as ScriptItemVO;
                                }
                            }
                            else
                            {
                                // A plain string is treated as a script item ID.
                                scriptItem = model.getScriptItemByID(curParam);
                            }

                            scriptParam.ScriptItem = scriptItem;
                            if (scriptItem == null)
                            {
                                Debug.LogWarning("ScriptActionFactory: CONTENT WARNING: ScriptItem can not be found from param: " + curParam);
                            }
                        }
                    }
                }

                // Added whether or not a value was resolved, which keeps each parameter at its
                // constructor position.
                argList.Add(scriptParam);
            }

            // Activator picks the constructor matching the argument count and types, the actor
            // followed by the parameters.
            ScriptActionBase action = System.Activator.CreateInstance(scriptClass, argList.ToArray()) as ScriptActionBase;

            // Temporary wire ups
            action.dispatcher = dispatcher;
            // Members marked [Inject], such as analytics or a timer, are not set here;
            // ScriptElementVO.action runs the injector after Create returns.
            action.popupFactoryService = popupFactoryService;
            action.globalsService = globalsService;
            action.objectScaleService = objectScaleService;
            action.stringIndirectionService = stringIndirectionService;
            action.model = model;
            action.questModel = questModel;
            action.scriptElement = element;
            action.contextView = contextView;

            return action;
        }
	}
}
