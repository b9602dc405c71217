/*
 * Routes game events to the reticle feedback view. A "VIEW_BUTTON_PRESSED" dispatched by
 * ButtonMediator starts a press pulse. Wrong and missed commands set the color the pulse blends
 * in. All listeners sit on the mediator's dispatcher and are removed in OnRemove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ButtonEffectsMediator : EventMediator
	{
		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public ButtonEffectsView view { get; set; }

		
		public override void OnRegister()
		{
			view.init();
			// The string must match the one ButtonMediator.Pressed dispatches, or presses will
			// never reach the view.
			dispatcher.AddListener("VIEW_BUTTON_PRESSED", OnButtonPressed);

			dispatcher.AddListener(RhythmGameEvents.COMMAND_CORRECT, OnCorrect);
			dispatcher.AddListener(RhythmGameEvents.COMMAND_WRONG, OnWrong);
			dispatcher.AddListener(RhythmGameEvents.COMMAND_MISS, OnMiss);
		}


		public override void OnRemove()
		{
			dispatcher.RemoveListener("VIEW_BUTTON_PRESSED", OnButtonPressed);

			dispatcher.RemoveListener(RhythmGameEvents.COMMAND_CORRECT, OnCorrect);
			dispatcher.RemoveListener(RhythmGameEvents.COMMAND_WRONG, OnWrong);
			dispatcher.RemoveListener(RhythmGameEvents.COMMAND_MISS, OnMiss);
		}

		void OnButtonPressed()
		{
			view.Press();
		}

		void OnCorrect()
		{
		}

		void OnWrong()
		{
			view.Wrong();
		}

		void OnMiss()
		{
			view.Miss();
		}
	}
}
