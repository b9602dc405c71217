/*
 * Turns the keyboard view's key events into app commands. Label toggling, save and load are
 * forwarded as they arrive. Finishing a goal and showing the answer are forwarded as cheat
 * commands only after a data sheet has loaded and the config has dev mode enabled. The data sheet
 * flag is read from the model at registration or set by MODEL_DATA_SHEET_CHANGED, and once set it
 * is never cleared.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv {
	public class KeyboardInputMediator : EventMediator {
		
		[Inject]
		public KeyboardInputView view { get; set; }
		
		[Inject]
		public IAdvModel model { get; set; }
		
		/// <summary>
		/// Becomes true once a data sheet is known to be loaded; it is the first of the two gates
		/// on the cheat commands.
		/// </summary>
		private bool debugControlsEnabled = false;
		
		public override void OnRegister() {
			
			view.init();
			view.dispatcher.AddListener(KeyboardInputView.LABELS, OnShowLabels);
			view.dispatcher.AddListener(KeyboardInputView.SAVE, OnSave);
			view.dispatcher.AddListener(KeyboardInputView.LOAD, OnLoad);
			view.dispatcher.AddListener(KeyboardInputView.FINISH_GOAL, OnFinishGoal);
			view.dispatcher.AddListener(KeyboardInputView.SHOW_ANSWER, OnShowAnswer);
			
			dispatcher.AddListener("MODEL_DATA_SHEET_CHANGED", OnSpreadSheetChanged);
			// Covers a sheet that loaded before this mediator registered, since that change event
			// would already have passed.
			if (model.spreadSheetLoaded) {
				debugControlsEnabled = true;
			}
		}
		
		public override void OnRemove() {
			view.dispatcher.RemoveListener(KeyboardInputView.LABELS, OnShowLabels);
			view.dispatcher.RemoveListener(KeyboardInputView.SAVE, OnSave);
			view.dispatcher.RemoveListener(KeyboardInputView.LOAD, OnLoad);
			view.dispatcher.RemoveListener(KeyboardInputView.FINISH_GOAL, OnFinishGoal);
			view.dispatcher.RemoveListener(KeyboardInputView.SHOW_ANSWER, OnShowAnswer);
			dispatcher.RemoveListener("MODEL_DATA_SHEET_CHANGED", OnSpreadSheetChanged);
		}
		
		private void OnShowLabels() {
			dispatcher.Dispatch("COMMAND_TOGGLE_ALL_LABELS");
		}
		
		private void OnSave() {
			dispatcher.Dispatch("COMMAND_SAVE");
		}
		
		private void OnLoad() {
			dispatcher.Dispatch("COMMAND_LOAD");
		}
		
		private void OnFinishGoal() {
			if (debugControlsEnabled)
			{
				if (model.configValues.dev_mode_enabled) {
					dispatcher.Dispatch("COMMAND_FINISH_GOAL_CHEAT");
				}
			}
		}
		
		private void OnShowAnswer() {
			if (debugControlsEnabled)
			{
				if (model.configValues.dev_mode_enabled) {
					dispatcher.Dispatch("COMMAND_SHOW_ANSWER_CHEAT");
				}
			}
		}
		
		private void OnSpreadSheetChanged() {
			debugControlsEnabled = true;	
		}
	}
}
