/*
 * Connects the label toggle button to the vocabulary label model. A button click becomes the
 * COMMAND_TOGGLE_ALL_LABELS event on the context dispatcher. The model's SELECTION_CHANGED event
 * chooses which of the view's three states is shown, and BUTTON_VISIBILITY decides whether the
 * button appears.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class VocabToggleMediator : EventMediator
	{
		[Inject]
		public VocabToggleView view{ get; set; }
		[Inject]
		public IAdvModel model{ get; set;}
		[Inject]
		public IVocabLabelModel vocabLabelModel{get; set;}

		public override void OnRegister()
		{
			view.dispatcher.AddListener(VocabToggleView.CLICKED, ToggleLabels);
			vocabLabelModel.dispatcher.AddListener("SELECTION_CHANGED", OnSelectionChange);
			vocabLabelModel.dispatcher.AddListener("BUTTON_VISIBILITY", OnButtonVisible);
			
			view.init();
			// Syncs the view with the model's current state once at registration, after init has
			// found the button.
			OnSelectionChange();
	
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(VocabToggleView.CLICKED, ToggleLabels);
			vocabLabelModel.dispatcher.RemoveListener("SELECTION_CHANGED", OnSelectionChange);
			vocabLabelModel.dispatcher.RemoveListener("BUTTON_VISIBILITY", OnButtonVisible);
			
		}

		private void ToggleLabels()
		{
			dispatcher.Dispatch("COMMAND_TOGGLE_ALL_LABELS");
		}

		private void OnSelectionChange()
		{
			// Hidden takes priority over the Native flag; Native only chooses between the two
			// visible states.
			if(vocabLabelModel.AllLabelsVisible)
			{
				if(vocabLabelModel.Native)
				{
					SetToNative();
				}
				else
				{
					SetToForeign();
				}
			}
			else
			{
				SetToHidden();
			}
		}

		private void SetToForeign()
		{
			view.SetToForeign();
		}

		private void SetToNative()
		{
			view.SetToNative();
		}

		private void SetToHidden()
		{
			view.SetToHidden();
		}

		private void OnButtonVisible()
		{
			view.SetVisible(vocabLabelModel.ShowButton);
		}

	}
}
