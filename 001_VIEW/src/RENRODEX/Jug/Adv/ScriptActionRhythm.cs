/*
 * Launches a rhythm activity from a template name and optional vocabulary override IDs, then waits
 * for RHYTHM_COMPLETE. The completion handler unregisters itself and shows a results window with
 * the returned results. Closing that window finishes the action unless it was aborted. Abort
 * closes any open window and drops the listener.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Rhythm;
using VIEW.RENRODEX.Common.Model;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionRhythm : ScriptActionBase
	{
		public const string ActionKey = "rhythm";

		private string rhythm_activity_template;
		private string vocab_override_ids;

		public ScriptActionRhythm(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			rhythm_activity_template = p1.String;
			vocab_override_ids = p2.String;
		}

		/// <summary>
		/// Slot 0 is the template and slot 1 the override IDs; only slot 0 is required.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				case 0:
					return typeof(string);
				case 1:
					return typeof(string);
				default:
					return null;
			}
		}

		protected override bool ValidateParams()
		{
			bool isValid = true;

			if (string.IsNullOrEmpty(rhythm_activity_template))
			{
				isValid = false;
			}

			return isValid;
		}

		/// <summary>
		/// Marks that Execute added the listener, so Abort removes it only in that case.
		/// </summary>
		private bool registered;
		private BaseMenuView thePopup;

		protected override bool Execute()
		{
			dispatcher.AddListener("RHYTHM_COMPLETE", OnComplete);
			registered = true;

			// Both strings travel as one key-value pair. The key is the template; the value is the
			// override IDs, which may be null.
			KeyValuePair<string, string> pair = new KeyValuePair<string, string>(rhythm_activity_template, vocab_override_ids);
			dispatcher.Dispatch("COMMAND_LAUNCH_RHYTHM", pair);

			return true;
		}

		public override void Abort()
		{
			base.Abort();

			if (thePopup != null)
			{
				thePopup.Close();
			}
			if (registered)
			{
				dispatcher.RemoveListener("RHYTHM_COMPLETE", OnComplete);
			}
		}

		private void OnComplete(IEvent evt)
		{
			dispatcher.RemoveListener("RHYTHM_COMPLETE", OnComplete);

			// The as cast leaves results null when the event carries other data.
			RhythmResultsVO results = evt.data as RhythmResultsVO;

			RhythmResultsWindowParameters parameters = new RhythmResultsWindowParameters
			{
				results = results
			};

			GameObject vo = popupFactoryService.createAndAddPopup(PopupNames.RhythmResultsWindow, parameters, true);
			BaseMenuView rrw = vo.GetComponent<BaseMenuView>();
			rrw.AddCloseCallback(PopupComplete);
			this.thePopup = rrw;
		}

		private void PopupComplete()
		{
			if (!aborted)
			{
				Finish();
			}
		}
	}
}
