/*
 * Feeds the map name from the map model into MapDexView. It acts when the model changes and when a
 * remote load completes, and once at registration so a map is built right away.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapDexMediator : EventMediator
	{
		[Inject]
		public MapDexView view{ get; set; }

		[Inject]
		public IObjectivesModel objectivesModel{get;set;}

		[Inject]
		public IMapModel model{ get; set; }

		public override void OnRegister()
		{
			view.init();
			model.dispatcher.AddListener("MODEL_MAP_CHANGED", OnMapChanged);
			PersistenceModel.main.dispatcher.AddListener(PersistenceModel.REMOTE_LOAD_COMPLETE, OnMapChanged);
			OnMapChanged();
		}
		
		public override void OnRemove()
		{
			model.dispatcher.RemoveListener("MODEL_MAP_CHANGED", OnMapChanged);
			
			PersistenceModel.main.dispatcher.RemoveListener(PersistenceModel.REMOTE_LOAD_COMPLETE, OnMapChanged);
			
		}
		
		private void OnMapChanged()
		{
			// A null map name becomes an empty string, which SetMap takes to mean: destroy the
			// current map.
			if(model.map != null)
				view.SetMap(model.map);
			else
				view.SetMap(string.Empty);
		}

	}
    
	
}
