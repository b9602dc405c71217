/*
 * Bridges the input view and the game. It keeps the view's id equal to the model's current target.
 * It re-sends the view's press, with the id as data, as "VIEW_BUTTON_PRESSED". It also turns the
 * view's pause and resume keys into pause and resume commands on the mediator's dispatcher. The
 * view's listeners and the model's listener are all removed in OnRemove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ButtonMediator : EventMediator
	{

		[Inject]
		public ButtonView view { get; set; }

		[Inject]
		public IRhythmModel model{ get; set; }

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(ButtonView.PRESSED, Pressed);
			view.dispatcher.AddListener(ButtonView.PAUSE, Paused);
			view.dispatcher.AddListener(ButtonView.RESUME, Resumed);

			model.dispatcher.AddListener(RhythmGameEvents.CURRENT_TARGET_CHANGED, OnButtonsChanged);
			
			// Syncs the target id at once so presses carry the right id before the first change
			// event.
			OnButtonsChanged();
		}
		
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(ButtonView.PRESSED, Pressed);
			view.dispatcher.RemoveListener(ButtonView.PAUSE, Paused);
			view.dispatcher.RemoveListener(ButtonView.RESUME, Resumed);

			model.dispatcher.RemoveListener(RhythmGameEvents.CURRENT_TARGET_CHANGED, OnButtonsChanged);
		}

		void Pressed(IEvent evt)
		{
			// evt.data is the id the view attached to PRESSED.
			dispatcher.Dispatch("VIEW_BUTTON_PRESSED", evt.data);
		}
		
		void OnButtonsChanged()
		{
			// Null and empty both become string.Empty. The keyboard check in ButtonView treats
			// that as no target, so key presses then dispatch nothing.
			if (!string.IsNullOrEmpty(model.currentTargetId))
			{
				view.SetButton(model.currentTargetId);

			}
			else
			{
				view.SetButton(string.Empty);
			}
		}

		void Paused()
		{
			dispatcher.Dispatch(RhythmGameEvents.COMMAND_PAUSE);
		}

		void Resumed()
		{
			dispatcher.Dispatch(RhythmGameEvents.COMMAND_RESUME);
		}
	}
}
