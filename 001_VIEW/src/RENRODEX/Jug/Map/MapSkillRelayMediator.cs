/*
 * Relays the game config's SKILL_CHANGED event to the context dispatcher as
 * COMMAND_CHANGE_DIFFICULTY, from register until removal. The view is only initialised.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapSkillRelayMediator : EventMediator
	{
		[Inject]
		public MapSkillRelayView 	view {get; set;}

		[Inject]
		public IObjectivesModel		objectivesModel {get; set;}

		[Inject]
		public IMapModel			mapModel {get; set;}

		[Inject]
		public IGameConfigModel		gameConfigModel {get; set;}
		
		public override void OnRegister()
		{
			view.init();
			gameConfigModel.dispatcher.AddListener("SKILL_CHANGED", OnSkillChanged);
		}
		
		public override void OnRemove()
		{
			gameConfigModel.dispatcher.RemoveListener("SKILL_CHANGED", OnSkillChanged);
		}
		
		private void OnSkillChanged()
		{
			dispatcher.Dispatch("COMMAND_CHANGE_DIFFICULTY");
		}
	}
	
}
