/*
 * Builds a bar of clickable quest icons, one for each entry in the quest model's active
 * collection, under a child UIGrid. init finds the grid and calls redrawFull, which destroys the
 * icons it made last time and creates new ones. Icons whose quest is new or updated get tutorial
 * highlights. Clicking an icon stores that quest as the model's selected quest, then dispatches
 * commands that show the status page and hide this bar.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Tutorial;
using VIEW.RENRODEX.Jug.Manager;

namespace VIEW.RENRODEX.Jug.Quest
{
	public class QuestIconBarView : BaseMenuView
	{
		[Inject]
		public IQuestModel model { get; set;}
		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_DISPATCHER)]
		public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher contextDispatcher { get; set;}

		public GameObject iconPrefab;
		private UIGrid _grid;
		/// <summary>
		/// Holds the icons made by the last redrawFull, so the next redraw destroys exactly those
		/// and no other grid children.
		/// </summary>
		private System.Collections.Generic.List<GameObject> _activeQuestButtons = new System.Collections.Generic.List<GameObject>();

		public override void init()
		{
			// The grid must be found before redrawFull, because every icon is parented under it.
			_grid = gameObject.GetComponentInChildren<UIGrid>();
			SetVisible(true);
			redrawFull();
			base.init();
		}

		public void redrawFull()
		{
			// destroy
			_clear();

			// redraw
			int i = 0;
			foreach(ActiveQuest quest in model.active.Values)
			{
				GameObject go = NGUITools.AddChild(_grid.gameObject, iconPrefab);
				go.name += "?tool=quest_button";
				_activeQuestButtons.Add(go);

				if(go.GetComponent<QuestIcon>() != null)
				{
					go.GetComponent<QuestIcon>().SetObjectiveState(quest.progress.state);
					if(quest.progress.state == ObjectiveState.New || quest.progress.state == ObjectiveState.Updated)
					{
						// Highlights are skipped while this global setting reads "Tutorial"; any
						// other value lets them be added.
						if(Globals.Instance.Get<string>("runtime.touchtag.enabled") != "Tutorial")
						{
							UIWidget widget = go.GetComponent<UIWidget>();
							tutorialService.AddHighlight(
								HighlightStyle.PARTICLES,
								widget,
								new ParticlesVO
								{
									fill = ParticleFill.INSIDE,
									shape = ParticleShape.CIRCLE
								}
							);
							tutorialService.AddHighlight(
								HighlightStyle.ARROW,
								widget,
								new ArrowVO
								{
									angle = 0f,
									offset = 1f
								}
							);
							// ButtonPressView goes on the same widget the highlights target, and
							// is pointed at that widget.
							ButtonPressView button = (ButtonPressView)widget.gameObject.AddComponent(typeof(ButtonPressView));
							button.widget = widget;
							tutorialService.AddHighlight(
								HighlightStyle.QUEST_INDICATOR,
								widget
							);
						}
					}
				}
				else
				{
					Debug.LogError("QuestHudIcon prefab missing QuestIcon component!");
				}
				UIClickIndex click = go.GetComponent<UIClickIndex>();
				string id = quest.VO.id;
				click.stringId = id;
				// The quest id is stored on the click component so handleIconClick can look the
				// quest up again in model.active.
				click.clickStringIdCallback = handleIconClick;
				i++;
			}
			// Reposition runs once, after every icon is added, so the grid lays them all out
			// together.
			_grid.Reposition();
			RegisterWidgets();
		}

		private void handleIconClick(string id)
		{
			// Looks the quest up by the id stored on the clicked icon; the status page mediator
			// reads selectedQuest when it draws.
			model.selectedQuest = model.active[id];
			contextDispatcher.Dispatch("COMMAND_SET_QUEST_STATUS_VISIBLE", true);
			contextDispatcher.Dispatch("COMMAND_SET_QUEST_ICON_VISIBLE", false);
		}

		private void _clear()
		{
			foreach(GameObject go in _activeQuestButtons)
			{
				NGUITools.Destroy(go);
			}
			// A fresh list replaces the old one once its objects have been destroyed.
			_activeQuestButtons = new System.Collections.Generic.List<GameObject>();
		}

		private string _getTextForState(int state)
		{
			if(state == ObjectiveState.New)
			{
				return "NEW!";
			}
			else if(state == ObjectiveState.FinishedNotRewarded)
			{
				return "FINISHED!";
			}
			else if(state == ObjectiveState.Updated)
			{
				return "UPDATED!";
			}
			return "  ";
		}
	}
}
