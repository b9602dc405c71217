/*
 * Drives tutorial highlights on a named UI widget. p1 names the widget, p2 picks the operation
 * (block, clear, or a HighlightStyle name), p3 and p4 are optional strings, and p5 is optional
 * text content. Block sets or toggles click blocking, and clear removes the widget's highlight.
 * Arrow, particles and label send a command over the cross-context dispatcher and finish at once.
 * Press shows a modal and finishes only after the widget's modal highlight is gone, and any other
 * style just finishes.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Tutorial;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv {
	
	/// <summary>
	/// Script action highlight command.
	/// Puts an arrow, text, textarrow, or highlight on the named ui element.
	/// </summary>
	public class ScriptActionHighlight : ScriptActionBase {
        public const string ActionKey = "highlight";

        public ScriptActionHighlight(ActorVO actor,
	                             ScriptActionParam p1,
	                             ScriptActionParam p2,
                                 ScriptActionParam p3,
                                 ScriptActionParam p4,
                                 ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5) {
		
            targetActor = actor;
            name = p1.String;
			// Lowercased so the string comparisons in Execute match whatever casing the script
			// used.
			highlight = p2.String.ToLower();
            param3 = p3.String;
            param4 = p4.String;
            param5 = p5.ScriptContent;
		}

        [Inject]
        public VIEW.RENRODEX.Tutorial.IWidgetService widgetService { get; set; }

        [Inject]
        public ITutorialService tutorialService { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public static System.Type GetActionParamType(int index) {
            switch (index) {
            case 0: return typeof(string);
            case 1: return typeof(string);
            case 2: return typeof(string);
            case 3: return typeof(string);
            case 4: return typeof(ScriptContentVO);
            default: return null;
            }
        }

        private string name { get; set; }
        private string highlight { get; set; }
        private string param3 { get; set; }
        private string param4 { get; set; }
        private ScriptContentVO param5 { get; set; }

		/// <summary>
		/// Kept so that WaitForButtonPress can later check the same widget's modal highlight.
		/// </summary>
		private UIWidget widget;
        /// <summary>
        /// Both flags default to true and keep that value when there is no actor to read from.
        /// </summary>
        protected bool speakerMale = true;
        protected bool targetMale = true;

        protected ActorVO targetActor { get; set; }
		
		protected override bool ValidateParams() {
			//This method is run to ensure this action has what it needs to execute before it's queued
			return true;
		}

		protected override bool Execute() {

            string text = null;
            if(param5 != null) {
                if (targetActor != null) {
                    speakerMale = targetActor.isMale;
                }
                if(param5.targetActor != null) {
                    targetMale = param5.targetActor.isMale;
                }

                // Speaker gender comes from the action's actor, and target gender comes from the
                // content's own targetActor.
                text = param5.isInstructions ? param5.textNative(speakerMale, targetMale) : param5.textInstructed(speakerMale, targetMale);
            }

            if (highlight == "block") {
                if (!string.IsNullOrEmpty(param3)) {
                    // Convert.ToBoolean accepts only "true" or "false", ignoring case, and throws
                    // FormatException for anything else. An empty p3 flips the current setting
                    // instead.
                    tutorialService.blockClicks = System.Convert.ToBoolean(param3);
                }
                else {
                    tutorialService.blockClicks = !tutorialService.blockClicks;
                }
                Finish();
                return true;
            }

            // WaitForButtonPress treats a null widget as already dismissed.
            widget = widgetService.Get(name);
            if (highlight == "clear") {
                //Clear Everything
                tutorialService.RemoveHighlight(widget);
                Finish();
            }
            else {
                // ignoreCase is needed because highlight was lowercased. A value that names no
                // HighlightStyle member makes Enum.Parse throw ArgumentException.
                HighlightStyle style = (HighlightStyle)System.Enum.Parse(typeof(HighlightStyle), highlight, true);
                // The payload order is action key, widget name, then p3, p4 and text, each only if
                // non-empty, so later entries shift left. For example, with p3 empty and p4 "up"
                // the array is ["highlight", name, "up"].
                System.Collections.Generic.List<string> param = new System.Collections.Generic.List<string>();
                param.Add(ActionKey);
                param.Add(name);
                if (!string.IsNullOrEmpty(param3)) {
                    param.Add(param3);
                }
                if (!string.IsNullOrEmpty(param4)) {
                    param.Add(param4);
                }
                if (!string.IsNullOrEmpty(text)) {
                    param.Add(text);
                }

                string[] p = param.ToArray();

                switch (style) {
                case HighlightStyle.ARROW:
                    crossDispatcher.Dispatch("COMMAND_ARROW", p);
                    Finish();
                    break;
                case HighlightStyle.PARTICLES:
                    crossDispatcher.Dispatch("COMMAND_PARTICLES", p);
                    Finish();
                    break;
                case HighlightStyle.PRESS:
                    dispatcher.Dispatch("COMMAND_CLEAR_ON_PRESS", p);
                    // The listener is subscribed before the modal command is dispatched, so any
                    // PRESS raised while that command is handled reaches WaitForButtonPress.
                    tutorialService.dispatcher.AddListener("PRESS", WaitForButtonPress);
                    crossDispatcher.Dispatch("COMMAND_MODAL", p);
                    // Called once directly. If the widget is null or has no modal highlight at
                    // this point, the action finishes immediately instead of waiting for a PRESS.
                    WaitForButtonPress();
                    break;
                case HighlightStyle.LABEL:
                    crossDispatcher.Dispatch("COMMAND_TEXT", p);
                    Finish();
                    break;
                // Covers MODAL and any other style without its own case: nothing is shown and the
                // action finishes.
                default:
                    Finish();
                    break;
                }
            }
			return true;
		}

		private void WaitForButtonPress() {
			// Runs on each PRESS. It keeps waiting while the widget still has a MODAL highlight
			// and finishes only once that entry is gone.
			if(widget == null || !tutorialService.highlights[HighlightStyle.MODAL].ContainsKey(widget)) {
				tutorialService.dispatcher.RemoveListener("PRESS", WaitForButtonPress);
				// After an abort the listener is still removed, but Finish is skipped.
				if(!aborted) {
					Finish();
				}
			}
        }
    }
}
