/*
 * Feeds MapPanelView. It rebuilds the adventure layout from the skill level's objective schedule
 * and refreshes highlights when resources or activities change. It also passes focus and
 * transition requests carried in event data. Adventure changes come from the map model's
 * dispatcher; the other events come from the mediator's own dispatcher.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Map;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapPanelMediator : EventMediator
	{
		[Inject]
		public MapPanelView view{get;set;}
		[Inject]
		public IObjectivesModel objectivesModel{get;set;}
		[Inject]
		public IGameConfigModel gameConfigModel{get;set;}
		[Inject]
		public IConfigDataService configDataService {get; set;}

		[Inject]
		public IMapModel model{get;set;}

		public override void OnRegister()
		{
			view.init();
			model.dispatcher.AddListener("MODEL_ADVENTURES_CHANGED", OnAdventuresChanged);
			
			base.dispatcher.AddListener("MODEL_RESOURCE_CHANGED", OnActivitiesChanged);
			base.dispatcher.AddListener("MODEL_ACTIVITY_CHANGED", OnActivitiesChanged);
			
			base.dispatcher.AddListener("FOCUS", OnFocus);
			base.dispatcher.AddListener("FOCUS_INSTANT", OnForceInstant);
			base.dispatcher.AddListener("TRANSITION", ShowTransition);
			// Builds the layout once at registration, without waiting for a change event.
			OnAdventuresChanged();
		}
		
		public override void OnRemove()
		{
			model.dispatcher.RemoveListener("MODEL_ADVENTURES_CHANGED", OnAdventuresChanged);
			
			base.dispatcher.RemoveListener("MODEL_RESOURCE_CHANGED", OnActivitiesChanged);
			base.dispatcher.RemoveListener("MODEL_ACTIVITY_CHANGED", OnActivitiesChanged);

			base.dispatcher.RemoveListener("FOCUS", OnFocus);
			base.dispatcher.RemoveListener("FOCUS_INSTANT", OnForceInstant);
			base.dispatcher.RemoveListener("TRANSITION", ShowTransition);
		}
		
		private void OnAdventuresChanged()
		{
			// Keeps schedule order: a schedule of ["a", "b"], with "a" holding activities x and y,
			// gives [[x, y], [ids of b]].
			List<string> schedule = gameConfigModel.skillLevel.objectives;
			List<List<string>> adventures = new List<List<string>>();
			foreach(string id in schedule)
			{
				List<string> ids = new List<string>();
				ObjectiveVO adVO = objectivesModel.objectives[id];
				foreach(ActivityVO vo in adVO.activities)
				{
					ids.Add(vo.id);
				}
				adventures.Add(ids);
			}
			// The skill level's root adventure is passed alongside the grouped ids.
			view.SetData(adventures, gameConfigModel.skillLevel.rootAdventure);
		}
		
		private void OnActivitiesChanged()
		{
			// Resource and activity changes only refresh highlights; the layout is kept.
			view.SetHighlight();
		}
		
		private void OnFocus(IEvent evt)
		{
			// Data that is not a string becomes null through "as" and is ignored, like an empty
			// id.
			string id = evt.data as string;
			if(string.IsNullOrEmpty(id))
				return;
			
			view.CenterOn(id);
		}
		
		private void OnForceInstant(IEvent evt)
		{
			string id = evt.data as string;
			if(string.IsNullOrEmpty(id))
				return;
			
			// Same checks as OnFocus, but calls ForceCenter instead of CenterOn.
			view.ForceCenter(id);
		}
		
		private void ShowTransition(IEvent evt)
		{
			string[] transitions = evt.data as string[];
			if(transitions!=null){
				// Expects at least two strings and passes the first two to the view.
				view.ShowTransition(transitions[0], transitions[1]);
			}
		}
	}
}
