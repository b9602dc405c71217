/*
 * Builds the current map from a list of prefab templates keyed by GameObject name. Each built map
 * gets view components attached to the marker elements inside it, with a MapPanelView on the first
 * MapPanelElements. The map built before is closed only after the new one exists.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapDexView : View
	{
		[Inject]
		public IEventDispatcher dispatcher{get;set;}

		public GameObject[] maps;

		private BaseMenuView currentMap;

		private Dictionary<string, GameObject> mapMap = new Dictionary<string, GameObject>();
		
		public void init()
		{
			if(maps != null)
			{
				foreach(GameObject map in maps)
				{
					if(map != null)
					{
						// Keyed by GameObject name; null entries are skipped, and a repeated name
						// makes Dictionary.Add throw.
						mapMap.Add(map.name, map);
					}
				}
			}
			SetVisible(false);
		}
		
		public void SetMap(string map)
		{
			if(string.IsNullOrEmpty(map))
			{
				DestroyMap();
			}
			else if(!mapMap.ContainsKey(map))
			{
				Debug.Log("Cannot find map: "+map);
				// An unknown name falls back to the first template; with no templates nothing is
				// built and the current map stays.
				if(maps != null && maps.Length > 0)
				{
					Debug.Log("Creating default map: "+maps[0].name);
					CreatMap(maps[0]);
				}
			}
			else
			{
				CreatMap(mapMap[map]);
			}
		}

		private void CreatMap(GameObject mapTemplate)
		{
			// Adds the clone as a child of this view.
			GameObject mapGO = NGUITools.AddChild(this.gameObject, mapTemplate);
			NGUITools.SetActive(mapGO, false);
			NGUITools.SetActive(mapGO, true);
			// The true argument includes inactive children, so disabled buttons inside the
			// template still get their views.
			AdventureButtonChallengeElements[] challenges = mapGO.GetComponentsInChildren<AdventureButtonChallengeElements>(true);
			foreach(AdventureButtonChallengeElements elements in challenges)
			{
				elements.gameObject.AddComponent<AdventureButtonView>();

			}
			MapNextElements[] nexts = mapGO.GetComponentsInChildren<MapNextElements>(true);
			foreach(MapNextElements elements in nexts)
			{
				elements.gameObject.AddComponent<MapNextView>();
				
			}
			MapPrevElements[] preves = mapGO.GetComponentsInChildren<MapPrevElements>(true);
			foreach(MapPrevElements elements in preves)
			{
				elements.gameObject.AddComponent<MapPrevView>();
				
			}
			MapPanelElements mapPanelElements = null;
			MapPanelElements[] panels = mapGO.GetComponentsInChildren<MapPanelElements>(true);
			if(panels.Length>0)
			{
				// Only the first MapPanelElements found is used.
				mapPanelElements = panels[0];
			}
			BaseMenuView map = null;
			if(mapPanelElements == null)
			{
				Debug.LogError("Maps need MapPanelElements so we know where to put the views");
			}
			else
			{
				map = mapPanelElements.gameObject.AddComponent<MapPanelView>();
			}
			// Runs after the new map is built; with no panel found, currentMap ends up null and
			// the new clone stays without a tracked view.
			DestroyMap();
			this.currentMap = map;
		}
		
		private void DestroyMap()
		{
			if(currentMap != null)
			{
				currentMap.Close();
				currentMap = null;
			}
		}
		
		public void SetVisible(bool visible)
		{
			// Affects only direct children, not deeper descendants.
			foreach(Transform child in transform)
			{
				NGUITools.SetActive(child.gameObject, visible);
			}
		}
	}
}
