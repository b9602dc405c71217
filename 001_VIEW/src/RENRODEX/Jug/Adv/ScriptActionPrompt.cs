/*
 * Shows one script content line as a subtitle prompt popup with an OK button, voiced and
 * face-animated for the speaking actor. Execute picks the gendered text variants, opens the popup,
 * and sends the subtitle and face-camera commands. Closing the popup runs PopupComplete, which
 * stops the actor's audio, clears the subtitle, raises PROMPT_COMPLETE and finishes the action.
 * Subclasses reuse the popup and gender fields and override PopupComplete.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionPrompt : ScriptActionBase
	{
		public const string ActionKey = "prompt";

		public ScriptActionPrompt(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			targetActor = actor;
			// The single content comes from slot 0. ScriptContent is null when that slot holds no
			// list or more than one item, and ValidateParams rejects that case.
			content = p1.ScriptContent;
		}

		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				case 0:
					return typeof(ScriptContentVO);
				default:
					return null;
			}
		}

		private ScriptContentVO content { get; set; }
		protected ActorVO targetActor { get; set; }
		protected BaseMenuView thePopup { get; set; }
		/// <summary>
		/// Both default to true and are replaced only when the matching actor is known.
		/// </summary>
		protected bool speakerMale = true;
		protected bool targetMale = true;

		protected override bool ValidateParams()
		{
			return content != null;
		}

		protected override bool Execute()
		{
			if (content == null)
			{
				Debug.LogWarning("ScriptActionPrompt: content is null.  This should not happen.");
				Finish();
				return false;
			}
			if(targetActor != null)
			{
				speakerMale = targetActor.isMale;
			}
			if(content.targetActor != null)
			{
				targetMale = content.targetActor.isMale;
			}
			// The subtitle text uses the native variant for instruction lines, but the popup
			// message below is always the instructed variant.
			var introText = content.isInstructions ? content.textNative(speakerMale, targetMale) : content.textInstructed(speakerMale, targetMale);
			var parameters = new ConfirmParameters
			{
				message = content.textInstructed(speakerMale, targetMale),
				buttonLabel = stringIndirectionService.Get("ok_button")
			};
			LogPrompt(content.id);
			GameObject vo = popupFactoryService.createAndAddPopup(PopupNames.SubtitlePromptPopup, parameters);
			BaseMenuView smv = vo.GetComponent<BaseMenuView>();
			smv.AddCloseCallback(PopupComplete);
			this.thePopup = smv;
			string faceAnimURL = GetAudioUrl(content, speakerMale, targetMale);
			string audioURL = GetFaceAnimUrl(content, speakerMale, targetMale);
			// url receives the GetAudioUrl result and faceAnimURL receives the GetFaceAnimUrl
			// result.
			dispatcher.Dispatch("COMMAND_SET_SUBTITLE_VOICE", new SubtitleVO {text = introText, url = faceAnimURL, faceAnimActor = targetActor, faceAnimURL = audioURL});
			dispatcher.Dispatch("COMMAND_FACE_CAM_POSITION", Vector2.zero);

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
			string audioURL = content.audioURLInstructed(speakerMale, targetMale);
			// The stop request is sent only when the content has an instructed audio URL for these
			// genders.
			if(!string.IsNullOrEmpty(audioURL))
			{
				var aparams = new ActorAudioParams{actor = targetActor};
				dispatcher.Dispatch("ACTOR_STOP_AUDIO", aparams);
			}

			LogComplete((long)LogEvent.PROMPT_OK, content.id);
			// A null subtitle clears the one set in Execute.
			dispatcher.Dispatch("COMMAND_SET_SUBTITLE_VOICE", (SubtitleVO)null);
			dispatcher.Dispatch("PROMPT_COMPLETE");
			thePopup = null;
			if (!aborted)
			{
				Finish();
			}
		}
	}
}
