/*
 * Supplies adventure actions to the expression engine. Each [EEAction] method takes an options
 * string plus up to four string arguments and returns an ExpressionResult whose boolResult reports
 * success. The actions show popups, write typed globals, evaluate nested expressions through the
 * same engine, and step the active goal's script element pointer by dispatching change-then-run
 * commands. State lives in the injected model and global variable service, not in this class.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdvEEActions : IAdvEEActions
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IExpressionEngine ee { get; set; }

		[Inject]
		public IAdvModel model { get; set; }

		[Inject]
		public IPopupManagerService popupService { get; set; }

		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }

		[Inject]
		public IGlobalVarService globalsService { get; set; }

		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		[Inject]
		public IStringIndirectionService stringIndirectionService { get; set; }

		/// <summary>
		/// Text containing "@" is evaluated as an expression. A ScriptContentVO result is swapped
		/// for its text picked by gameConfigModel.isMale, and any other non-null result leaves the
		/// raw string to be shown. A null result, or empty resolved text, logs an error and returns
		/// false without a popup.
		/// </summary>
		[EEAction]
		public ExpressionResult popup(string optionsStr, string popupContent, string dummy1=null, string dummy2=null, string dummy3=null)
		{
			ExpressionResult result = new ExpressionResult() { boolResult=true };

			string text = popupContent;
			if (text.Contains("@"))
			{
				IBaseVO vo = ee.parse(popupContent).execute().voResult;

				ScriptContentVO sContent = null;
				if (vo == null)
				{
					Debug.LogError("Could not parse popup content from Expression Engine, original expression: " + popupContent);
					result.boolResult = false;
					return result;
				}
				else if (vo as ScriptContentVO != null)
				{
					sContent = vo as ScriptContentVO;
					text = sContent.textInstructed(true, gameConfigModel.isMale);
				}

				if (string.IsNullOrEmpty(text))
				{
					Debug.LogError("Could not identify proper text for ScriptContent with ID: " + sContent.id);
					result.boolResult = false;
					return result;
				}
			}

		
			popupFactoryService.createAndAddPopup("AdvConfirmWindow", new ConfirmCancelParameters {
				message = text,
				buttonLabel = stringIndirectionService.Get("ok_button"),
			});
			

			

			return result;
		}

        /// <summary>
        /// Stores varValue under varName with a type picked from the string. When BoolParser.IsTrue
        /// accepts it, BoolParser.GetValue's result is stored. Otherwise an integer string such as
        /// "42" is stored as int 42, and anything else, such as "abc", is stored as text. The
        /// BoolParser test comes first, so any string it accepts is never stored as an int. An
        /// empty name or value returns false.
        /// </summary>
        [EEAction]
        public ExpressionResult set_global(string optionsStr, string varName, string varValue, string dummy1 = null, string dummy2 = null)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };
            if (!string.IsNullOrEmpty(varName) && !string.IsNullOrEmpty(varValue))
            {
                int intValue;
                bool isInt = int.TryParse(varValue, out intValue);
                if (BoolParser.IsTrue(varValue))
                {
                    globalsService.Set(varName, BoolParser.GetValue(varValue));
                }
                else if (isInt)
                {
                    globalsService.Set(varName, intValue);
                }
                else
                {
                    globalsService.Set(varName, varValue);
                }

                result.boolResult = true;
            }
            return result;
        }

        [EEAction]
        public ExpressionResult show_next_goal(string optionsStr, string dummy1 = null, string dummy2 = null, string dummy3 = null, string dummy4 = null)
        {
            Debug.LogWarning("show_next_goal() is not implemented yet.");
            ExpressionResult result = new ExpressionResult() { boolResult = false };
            return result;
        }

        /// <summary>
        /// Steps the pointer by delta relative to its place and returns whether the move was
        /// dispatched. It refuses a zero delta, a missing active goal, a forward move from the last
        /// element and a backward move from the first. Example: with 5 elements at index 4, a delta
        /// of +1 is refused; at index 3 it is dispatched.
        /// </summary>
        private bool setExprPtr(int delta = 0)
        {
            if (delta == 0)
            {
                Debug.LogWarning("Adventure: rewind/ffwd Action Expression: ignoring attempt to not move script element pointer.");
                return false;
            }

            if (model.activeGoal == null)
            {
                Debug.LogError("Could not figure out active goal in rewind/ffwd Action Expression");
                return false;
            }

            GoalVO goal = model.activeGoal;
            int index = goal.currentScriptElementIndex;
            int size = goal.scriptElements.Count;
            if (index + 1 >= size && delta > 0)
            {
                 Debug.LogWarning("Adventure: rewind/ffwd Action Expression: attempt to go past the end of the list of script items, ignoring.");
                return false;
            }
            else if (index == 0 && delta < 0)
            {
                Debug.LogWarning("Adventure: rewind/ffwd Action Expression: attempt to go before the beginning of the list of script items, ignoring.");
                return false;
            }

            // Change comes before run so the run step sees the new index. The global flag then
            // records that the index moved.
            dispatcher.Dispatch("COMMAND_CHANGE_SCRIPT_ELEMENT", new ChangeScriptElementParams() { val = delta, absolute = false });
            dispatcher.Dispatch("COMMAND_RUN_SCRIPT_ELEMENT");
            globalsService.Set(AdvGlobals.ScriptElementIndexChanged, true);
            return true;
        }

        /// <summary>
        /// Negates the parsed count, so "2" moves back two. Convert.ToInt32 throws on non-numeric
        /// text and turns null into 0, which setExprPtr refuses.
        /// </summary>
        [EEAction]
        public ExpressionResult rewind(string optionsStr, string strDelta, string dummy1=null, string dummy2=null, string dummy3=null)
        {
            int delta = System.Convert.ToInt32(strDelta);
            bool success = setExprPtr(-delta);
            ExpressionResult result = new ExpressionResult() { boolResult = success };
            return result;
        }

        /// <summary>
        /// Same parsing as rewind, but the count moves forward.
        /// </summary>
        [EEAction]
        public ExpressionResult ffwd(string optionsStr, string strDelta, string dummy1 = null, string dummy2 = null, string dummy3 = null)
        {
            int delta = System.Convert.ToInt32(strDelta);
            bool success = setExprPtr(delta);
            ExpressionResult result = new ExpressionResult() { boolResult = success };
            return result;
        }

        /// <summary>
        /// Runs grantExpr only when [LAST_CORRECT_ANSWER]==true evaluates true and grantExpr is
        /// non-empty. Its boolResult becomes this action's result; otherwise the result is false.
        /// </summary>
        [EEAction]
        public ExpressionResult if_input_correct(string optionsStr, string grantExpr, string d1 = null, string d2 = null, string d3=null)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };
            bool answerIsCorrect = ee.parse("[LAST_CORRECT_ANSWER]==true").execute().boolResult;

            if (answerIsCorrect && !string.IsNullOrEmpty(grantExpr))
            {
                result.boolResult = ee.parse(grantExpr).execute().boolResult;
            }

            return result;
        }

        /// <summary>
        /// Runs trueActionExpr or falseActionExpr depending on globalBoolExpr. The branch results
        /// are discarded, so this action always returns false.
        /// </summary>
        [EEAction]
        public ExpressionResult if_global_matches(string optionsStr, string globalBoolExpr, string trueActionExpr = null, string falseActionExpr = null, string dummy1=null)
        {
            ExpressionResult result = new ExpressionResult() { boolResult = false };
            if (!string.IsNullOrEmpty(globalBoolExpr))
			{
				bool globalMatches = ee.parse(globalBoolExpr).execute().boolResult;

				if (globalMatches)
                {
                    if (!string.IsNullOrEmpty(trueActionExpr))
                    {
                        ee.parse(trueActionExpr).execute();
                    }
                }
                else if (!string.IsNullOrEmpty(falseActionExpr))
                {
                    ee.parse(falseActionExpr).execute();
                }
            }
            return result;
        }

        /// <summary>
        /// Pipes in vocabList become commas, so "cat|dog" becomes "cat,dog". The activity and list
        /// are paired as the confirm data of a confirm/cancel popup, so COMMAND_LAUNCH_RHYTHM is
        /// dispatched from the popup rather than here. Returns true once the popup is requested.
        /// </summary>
        [EEAction]
		public ExpressionResult rhythm(string optionsStr, string rhythm_activity, string vocabList=null, string dummy2=null, string dummy3=null)
		{
            if (!string.IsNullOrEmpty(vocabList))
            {
                vocabList = vocabList.Replace('|', ',');
            }
            KeyValuePair<string, string> rrCmdParams = new KeyValuePair<string, string>(rhythm_activity, vocabList); 
            popupFactoryService.createAndAddPopup("AdvConfirmCancelWindow", new ConfirmCancelParameters {
                message = stringIndirectionService.Get("rhythm_description"),
                buttonLabel = stringIndirectionService.Get("play_button"),
                confirmEventType = "COMMAND_LAUNCH_RHYTHM",
                confirmEventData = rrCmdParams
            }); 

            ExpressionResult result = new ExpressionResult() { boolResult = true};
            return result;
		}

	}
}
