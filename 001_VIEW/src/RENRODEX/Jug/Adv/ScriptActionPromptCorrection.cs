/*
 * Shows a correction prompt chosen by a display index. Indices 0 to 3 pick one of up to four
 * supplied content lines, 999 shows a fixed unrecognized-voice message, and 1000 shows a fixed
 * hold-the-mic message. During an assessment activity it appends the expected answers, read from
 * the previous script element, to the text. Reset recomputes the index from the script element
 * before each run, either as an expression or as a plain integer. The popup, subtitle and
 * completion flow follow ScriptActionPrompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionPromptCorrection : ScriptActionPrompt
	{
		public const string ActionKey = "prompt_correction";
		[Inject] public IGameConfigModel gameConfigModel{ get; set;}
		[Inject] public IAdvModel advModel{ get; set;}
		/// <summary>
		/// Display index values that bypass promptContent and use fixed strings instead.
		/// </summary>
		public const int GENERIC = 999;
		public const int RECORD_INSTRUCTIONS = 1000;

		public ScriptActionPromptCorrection(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			displayIndex = p1.Integer;
			// Null slots are skipped, so indices shift. Example: with p2 null and p3 and p4 set,
			// index 0 is p3 and index 1 is p4.
			promptContent = new List<ScriptContentVO>();
			if (p2.ScriptContent != null)
			{
				promptContent.Add(p2.ScriptContent);
			}
			if (p3.ScriptContent != null)
			{
				promptContent.Add(p3.ScriptContent);
			}
			if (p4.ScriptContent != null)
			{
				promptContent.Add(p4.ScriptContent);
			}
			if (p5.ScriptContent != null)
			{
				promptContent.Add(p5.ScriptContent);
			}
		}

		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				case 0:
					return typeof(int);
				case 1:
					return typeof(ScriptContentVO);
				case 2:
					return typeof(ScriptContentVO);
				case 3:
					return typeof(ScriptContentVO);
				case 4:
					return typeof(ScriptContentVO);
				default:
					return null;
			}
		}

		private int displayIndex { get; set; }
		private List<ScriptContentVO> promptContent { get; set; }
		private ScriptContentVO displayedContent { get; set; }

		/// <summary>
		/// Set by Execute and read by PopupComplete for logging. It is separate from the base
		/// class's private content.
		/// </summary>
		private ScriptContentVO content;

		protected override bool ValidateParams()
		{
			// Example: index 2 is valid only when at least three contents were supplied.
			return displayIndex == GENERIC || displayIndex == RECORD_INSTRUCTIONS || ((displayIndex >= 0 && displayIndex <= 3) && promptContent != null && promptContent.Count >= displayIndex + 1);
		}




		protected override bool Execute()
		{
			if (displayIndex != GENERIC && displayIndex != RECORD_INSTRUCTIONS)
			{
				if (promptContent == null || promptContent.Count < displayIndex + 1)
				{
					Debug.LogWarning("ScriptActionPromptCorrection: prompt content is invalid");
					Finish();
					return false;
				}
			}
			if (displayIndex != GENERIC && displayIndex != RECORD_INSTRUCTIONS)
			{
				content = promptContent[displayIndex];
			}
			else
			{
				// The special indices use an empty content object, so content.id and the audio
				// lookups run on a blank object.
				content = new ScriptContentVO();
			}

			if(content == null)
			{
				Debug.LogWarning("ScriptActionPromptCorrection: Could not find content for index: " + displayIndex);
				Finish();
				return false;
			}
			 
			displayedContent = content;
			if(targetActor != null)
			{
				speakerMale = targetActor.isMale;
			}
			if(content.targetActor != null) 
			{
				targetMale = content.targetActor.isMale;
			} else
			{
				// Unlike the base prompt, a missing target actor falls back to
				// gameConfigModel.isMale.
				targetMale = gameConfigModel.isMale;
			}
			string audioURL = GetAudioUrl(content, speakerMale, targetMale);
			string faceAnimURL = GetFaceAnimUrl(content, speakerMale, targetMale);
			var introText = content.isInstructions ? content.textNative(speakerMale, targetMale) : content.textInstructed(speakerMale, targetMale);

			//Override in case user asked for generic help or told to press RecordInstructions.
			if(displayIndex == GENERIC)
			{
				introText = Globals.Instance.Get<string>("sheet.strings.unrecognized_voice_choice.text");
			}else if(displayIndex == RECORD_INSTRUCTIONS)
			{
				introText = Globals.Instance.Get<string>("sheet.strings.voice_hold_mic_button.text");
			}

			if (advModel.activity.is_assesment && content != null
				&& displayIndex != GENERIC && displayIndex != RECORD_INSTRUCTIONS)
			{
				// Subtracting one reads the script element just before the current one.
				ScriptElementVO scriptElementVO = advModel.activeGoal.scriptElements[advModel.activeGoal.currentScriptElementIndex - 1];
				if (scriptElementVO.actionStr == "input_sorting")
				{
					// Each '|' entry has the form "id@..." and only the part before '@' is used as
					// a content ID. An entry without '@' makes Substring throw.
					string[] correctInptus = scriptElementVO.actionParam2Str.Split('|');
					for (int i = 0; i < correctInptus.Length; i++)
					{
						ScriptContentVO tempScriptContentVO = advModel.getScriptContentByID(correctInptus[i].Substring(0, correctInptus[i].IndexOf("@")));
						correctInptus[i] = tempScriptContentVO.isInstructions ? tempScriptContentVO.textNative(speakerMale, targetMale) : tempScriptContentVO.textInstructed(speakerMale, targetMale);
					}

					// Groups are split on "||", then each group on '|'. Example: param2 "a@1|b@2"
					// and param3 "c@1|d@1||e@2" give "A: C, D" and "B: E" on separate lines, where
					// each letter is that content's text.
					string[] correctSortingInptus = scriptElementVO.actionParam3Str.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
					string inptuMessage = string.Empty;
					for (int i = 0; i < correctSortingInptus.Length; i++)
					{ 
						string[] tempStringArr = correctSortingInptus[i].Split('|');
						for (int j = 0; j < tempStringArr.Length; j++)
						{
							ScriptContentVO tempScriptContentVO = advModel.getScriptContentByID(tempStringArr[j].Substring(0, tempStringArr[j].IndexOf("@")));
							tempStringArr[j] = tempScriptContentVO.isInstructions ? tempScriptContentVO.textNative(speakerMale, targetMale) : tempScriptContentVO.textInstructed(speakerMale, targetMale);
						}
						// Groups beyond the number of correct inputs are dropped from the message.
						if (i < correctInptus.Length)
							inptuMessage += correctInptus[i] + ": " + string.Join(", ", tempStringArr) + "\n";
					}
					// Appended directly to the intro text, with no separator.
					introText += inptuMessage.Trim();
				}
				else
				{
					// Other actions take a single content ID from actionParam2Str, up to its '@'.
					ScriptContentVO tempScriptContentVO = advModel.getScriptContentByID(scriptElementVO.actionParam2Str.Substring(0, scriptElementVO.actionParam2Str.IndexOf("@")));
					introText += tempScriptContentVO.isInstructions ? tempScriptContentVO.textNative(speakerMale, targetMale) : tempScriptContentVO.textInstructed(speakerMale, targetMale);
				}
			}
			dispatcher.Dispatch("COMMAND_SET_SUBTITLE_VOICE", new SubtitleVO {text = introText, url = audioURL, faceAnimActor = targetActor, faceAnimURL = faceAnimURL});
			dispatcher.Dispatch("COMMAND_FACE_CAM_POSITION", Vector2.zero);


			ConfirmParameters parameters = new ConfirmParameters
			{
				message = introText,
				buttonLabel = stringIndirectionService.Get("ok_button")
			};
			LogPrompt(content.id);
			GameObject vo = popupFactoryService.createAndAddPopup(PopupNames.SubtitlePromptPopup, parameters);
			BaseMenuView smv = vo.GetComponent<BaseMenuView>();
			smv.AddCloseCallback(PopupComplete);
			this.thePopup = smv;

			// The popup is shown for every index, but RECORD_INSTRUCTIONS makes Execute report
			// false.
			return !(displayIndex == RECORD_INSTRUCTIONS);
		}

		public override void Abort()
		{
			base.Abort();
			if (thePopup != null)
			{
				thePopup.Close();
			}
		}

		protected override void PopupComplete()
		{
			// Uses the content picked in Execute, with the genders that Execute set.
			string audioURL = displayedContent.audioURLInstructed(speakerMale, targetMale);
			if(!string.IsNullOrEmpty(audioURL))
			{
				var aparams = new ActorAudioParams{actor = targetActor};
				dispatcher.Dispatch("ACTOR_STOP_AUDIO", aparams);
			}

			LogComplete((long)LogEvent.PROMPT_OK, content.id);
			dispatcher.Dispatch("COMMAND_SET_SUBTITLE_VOICE", (SubtitleVO)null);
			dispatcher.Dispatch("PROMPT_COMPLETE");
			thePopup = null;
			if (!aborted)
			{
				Finish();
			}
		}

		protected override void Reset()
		{
			base.Reset();

			string p1 = scriptElement.actionParam1Str;
			if (p1.Contains("["))
			{
				// A '[' marks an expression, which is evaluated through the script element's
				// evaluator for its integer result. Otherwise int.Parse is used, which throws on
				// non-numeric text.
				displayIndex = scriptElement.ee.parse(p1).execute().intResult;
			}
			else
			{
				displayIndex = int.Parse(p1);
			}
		}
	}
}
