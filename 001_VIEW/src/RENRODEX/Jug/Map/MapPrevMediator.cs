/*
 * Connects MapPrevView to the map model. The view is shown only while mapModel.index is above 0,
 * checked on register and on each objectives READY event, and a press becomes COMMAND_PREV_MAP.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapPrevMediator : EventMediator
	{
		[Inject]
		public MapPrevView 			view {get; set;}

		[Inject]
		public IObjectivesModel		objectivesModel {get; set;}

		[Inject]
		public IMapModel			mapModel {get; set;}
		
		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(MapNextView.PRESSED, OnPressed);
			
			objectivesModel.dispatcher.AddListener("READY", CheckAvailable);
			
			CheckAvailable();
		}
		
		/// <summary>
		/// Removes the same listeners that OnRegister added.
		/// </summary>
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(MapNextView.PRESSED, OnPressed);
			objectivesModel.dispatcher.RemoveListener("READY", CheckAvailable);
		}
		
		void OnPressed()
		{
			dispatcher.Dispatch("COMMAND_PREV_MAP");
		}
		
		void CheckAvailable()
		{
			if (view != null)
				view.SetVisible(mapModel.index > 0);
		}
	}
}
