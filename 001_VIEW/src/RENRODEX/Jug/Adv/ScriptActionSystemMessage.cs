/*
 * Shows a system message window with an OK button. Its text comes from a plain string or, when
 * given, from script content with gendered variants. With showOnlyFirstTime set, the window is
 * skipped when the activity's mod is active or the active goal's quest step is already finished or
 * rewarded. The action then completes at once through PopupComplete.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Quest;
using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionSystemMessage : ScriptActionBase
	{
		public const string ActionKey = "system_message";
		

		public ScriptActionSystemMessage(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			targetActor = actor;
			content = p1.String;
			contentSC = p2.ScriptContent;
			showOnlyFirstTime = p3.Boolean;
		}

		/// <summary>
		/// Slot 0 is the fallback text, slot 1 the optional script content, slot 2 the
		/// show-only-first-time flag.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				case 0:
					return typeof(string);
				case 1:
					return typeof(ScriptContentVO);
				case 2:
					return typeof(bool);
				default:
					return null;
			}
		}

		private string content { get; set; }
		private ScriptContentVO contentSC { get; set; }
		protected ActorVO targetActor { get; set; }
		private bool showOnlyFirstTime { get; set; }
		protected BaseMenuView thePopup { get; set; }
		protected bool speakerMale = true;
		protected bool targetMale = true;

		protected override bool ValidateParams()
		{
			// The plain string is required even when script content supplies the displayed text.
			return content != null;
		}

		protected override bool Execute()
		{
			// The quest step is looked up on every run, even when showOnlyFirstTime is off.
			ActiveQuestStep activeQuestStep = questModel.getActiveQuestStep(model.activeGoal.id);
			bool goalCompleted = activeQuestStep.progress.state == ObjectiveState.FinishedNotRewarded
				|| activeQuestStep.progress.state == ObjectiveState.Rewarded;
			if(showOnlyFirstTime)
			{
				if(model.activityState.IsModActive() || goalCompleted)
				{
					PopupComplete();
					return true;
				}
			}
			var displayText = content;
			if(contentSC != null)
			{
				if(targetActor != null)
				{
					speakerMale = targetActor.isMale;
				}
				if(contentSC.targetActor != null)
				{
					targetMale = contentSC.targetActor.isMale;
				}
				if(contentSC.isInstructions)
				{
					displayText = contentSC.textNative(speakerMale, targetMale);
				}else{
					displayText = contentSC.textInstructed(speakerMale, targetMale);
				}
			}
			var parameters = new ConfirmCancelParameters
			{
				message = displayText,
				buttonLabel = stringIndirectionService.Get("ok_button")
			};
			// Logs a null ID when only the plain string is shown.
			LogPrompt(contentSC != null ? contentSC.id : null);
			GameObject vo = popupFactoryService.createAndAddPopup(PopupNames.SystemMessageWindow, parameters, true);
			BaseMenuView smv = vo.GetComponent<BaseMenuView>();
			smv.AddCloseCallback(PopupComplete);
			this.thePopup = smv;

			return true;
		}

		public override void Abort()
		{
			base.Abort();

			if (thePopup != null)
			{
				thePopup.Close();
			}
		}

		protected virtual void PopupComplete()
		{
			// Runs both after the window closes and when the window is skipped, so a skipped
			// window still logs a completion.
			LogComplete((long)LogEvent.PROMPT_OK, contentSC != null ? contentSC.id : null);
			thePopup = null;
			if (!aborted)
			{
				Finish();
			}
		}
	}
}
