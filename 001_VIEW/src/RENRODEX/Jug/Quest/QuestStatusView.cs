/*
 * Shows the steps of one active quest as a scrolling list and turns clicks into dispatched
 * commands. init checks the inspector references and wires the close button. drawQuest clears the
 * grid, builds one item per step from one of three prefabs chosen by the step's progress state,
 * and scrolls to the last rewarded step. Clicking a step marks it started, hides this page and
 * dispatches that step's activity; closing switches back to the quest icon bar.
 */
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Manager;

namespace VIEW.RENRODEX.Jug.Quest
{
	public class QuestStatusView : BaseMenuView
	{
		[Inject(strange.extensions.context.api.ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher contextDispatcher { get; set;}

		[Inject]
		public IQuestModel model { get; set; }

		public UIButton closeButton;
		public UILabel titleLabel;
		public UIGrid stepListGrid;

		private UIScrollView stepScrollView;

		public GameObject QuestStepView_Completed, QuestStepView_Current, QuestStepView_NotStarted;
		private ActiveQuest _quest;

		/// <summary>
		/// Color.clear means no button colour has been saved yet. The first button that is greyed
		/// records its original default colour here, so later draws can restore it.
		/// </summary>
		private Color _defaultColor = Color.clear;

		public override void init()
		{
			// A missing reference stops init before base.init runs and before the close button is
			// wired.
			if(closeButton == null)
			{
				Debug.LogError("Must provide a close button refernce to " + GetType());	
				return;
			}
			if(titleLabel == null)
			{
				Debug.LogError("Must provide a label refernce to " + GetType());
				return;
			}
			if(stepListGrid == null)
			{
				Debug.LogError("Must provide a uigrid refernce to " + GetType());
				return;
			}
			
			stepListGrid.animateSmoothly = true;
			// The scroll view is expected on the grid's direct parent. DisableSpring stops any
			// running spring before drawQuest starts its own.
			stepScrollView = stepListGrid.transform.parent.GetComponent<UIScrollView>();
			stepScrollView.DisableSpring();
			
			closeButton.onClick.Add(new EventDelegate(handleCloseClick));
			base.init();
		}

		public static readonly string QUIT = "QUIT";


        public void handleCloseClick()
        {
			contextDispatcher.Dispatch("COMMAND_SET_QUEST_STATUS_VISIBLE", false);
			contextDispatcher.Dispatch("COMMAND_SET_QUEST_ICON_VISIBLE", true);
        }

        public bool visible
        {
            get
            {
                return base.Showing;
            }
            set
            {
                SetVisible(value);
            }
        }

		public void drawQuest(ActiveQuest quest)
		{
			visible = true;
			_quest = quest;
			// Layout is held off while old items are removed and new ones added, then turned back
			// on at the end.
			stepListGrid.repositionNow = false;
			_clearStepList();
			stepScrollView.ResetPosition();
			titleLabel.text =  VIEW.RENRODEX.Common.LanguageService.Instance.HandleText(_quest.VO.title, titleLabel, 0, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
			int numSteps = _quest.stepProgress.Length;
			// Ends as the index of the last step drawn with the Completed prefab, or 0 if there is
			// none, and sets the final scroll target.
			int savedChildIndex = 0;
			for(int i = 0; i < numSteps; i++)
			{
				ObjectiveProgress progress = _quest.stepProgress[i];
				QuestStepVO stepVO = _quest.VO.steps[i];
				GameObject stepItem;
				// Locked steps get no click handler. When the persistence setting no_locks is on,
				// they are drawn like the other steps instead.
				if(progress.state == ObjectiveState.NotAquired && !VIEW.RENRODEX.Common.PersistenceModel.main.no_locks)
				{
					stepItem = NGUITools.AddChild(stepListGrid.gameObject, QuestStepView_NotStarted);
				}
				else
				{
					// When showGoalStatusAsGreyUntilAGoalisComplete is on, rewarded steps use the
					// Current prefab instead of Completed.
					if(progress.state == ObjectiveState.Rewarded && !model.showGoalStatusAsGreyUntilAGoalisComplete)
					{
						stepItem = NGUITools.AddChild(stepListGrid.gameObject, QuestStepView_Completed);
						savedChildIndex = i;
					}
					else
					{
						stepItem = NGUITools.AddChild(stepListGrid.gameObject, QuestStepView_Current);
					}

					UIClickIndex click = stepItem.GetComponentInChildren<UIClickIndex>();
					click.index = i;
					click.clickIndexCallback = _handleStepClick;
				}

				if(stepItem.GetComponentInChildren<UIButton>() != null)
				{
					UIButton button = stepItem.GetComponentInChildren<UIButton>();
					button.name += "?tool=" + stepVO.id + "_button";
					// In grey mode, a started step's button turns grey and the close button takes
					// its disabled colour. Otherwise, once a colour has been saved, the button's
					// colour and the close button's colour are restored.
					if(stepVO.isStarted && model.showGoalStatusAsGreyUntilAGoalisComplete)
					{
						if(_defaultColor == Color.clear)
						{
							_defaultColor = button.defaultColor;
						}
						button.defaultColor = new Color(0.61f,0.61f,0.61f,1f);
						closeButton.defaultColor = closeButton.disabledColor;
					}
					else if(_defaultColor != Color.clear)
					{
						button.defaultColor = _defaultColor;
						closeButton.defaultColor = closeButton.hover;
					}
				}

				UILabel label = stepItem.GetComponentInChildren<UILabel>();
				if(label != null)
				{
					label.text = VIEW.RENRODEX.Common.LanguageService.Instance.HandleText(stepVO.descriptionStr, label, 0, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
				}
			}
			
			
			stepListGrid.repositionNow = true;
			stepListGrid.Reposition();
			RegisterWidgets();
			LoadLabelText();
			// Example: if the last completed step is at index 3 and cellHeight is 80, the panel
			// springs to y = 240 at strength 10.
			SpringPanel.Begin(stepScrollView.gameObject, new Vector3(0,(savedChildIndex) * stepListGrid.cellHeight,0), 10);
		}

		private void _clearStepList()
		{
			List<GameObject> children = new System.Collections.Generic.List<GameObject>();
			foreach(Transform child in stepListGrid.gameObject.transform) {children.Add(child.gameObject);}
			// Children are collected first so the transform isn't changed while it is being
			// enumerated. Detaching them right away keeps the grid from laying out objects that
			// Destroy only removes at the end of the frame.
			stepListGrid.gameObject.transform.DetachChildren();
			foreach(GameObject child in children) {Destroy(child);}
		}

		//------------- STEP CLICK HANDLERS ----------------
		private void _handleStepClick(int index)
		{
			QuestStepVO step = _quest.VO.steps[index];
			// isStarted is what greys this step's button on a later draw in grey mode.
			step.isStarted = true;

			contextDispatcher.Dispatch("COMMAND_SET_QUEST_STATUS_VISIBLE", false);
			contextDispatcher.Dispatch("COMMAND_SET_QUEST_ICON_VISIBLE", true);
			contextDispatcher.Dispatch("COMMAND_TOGGLE_GAME_MENU", false);
			contextDispatcher.Dispatch("QUEST_START_STEP_ACTIVITY", step.id);
		}


	}
}
