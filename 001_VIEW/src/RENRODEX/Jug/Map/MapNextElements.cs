/*
 * Wires a map's "next" button. MapDexView adds MapNextView to each object carrying
 * MapNextElements. The view forwards clicks as PRESSED, and the mediator turns that into
 * COMMAND_NEXT_MAP. The mediator also hides the button on the last map whenever the objectives
 * model sends READY.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapNextElements : MonoBehaviour
	{
		public UIButton button;
	}

	public class MapNextMediator : EventMediator
	{	
		[Inject]
		public MapNextView view{get;set;}
		
		[Inject]
		public IObjectivesModel objectivesModel{get;set;}
		[Inject]
		public IMapModel mapModel{get;set;}
		[Inject]
		public IGameConfigModel gameConfigModel{get;set;}

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(MapNextView.PRESSED, OnPressed);
			objectivesModel.dispatcher.AddListener("READY", CheckAvailable);
			CheckAvailable();
		}
		
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(MapNextView.PRESSED, OnPressed);
			objectivesModel.dispatcher.RemoveListener("READY", CheckAvailable);
		}
		
		private void OnPressed()
		{
			dispatcher.Dispatch("COMMAND_NEXT_MAP");
		}

		private void CheckAvailable()
		{
			if(view != null)
				view.SetVisible(mapModel.index < gameConfigModel.skillLevel.objectives.Count - 1);
		}
	}

	public class MapNextView : View
	{
		public static readonly string PRESSED = "PRESSED";
		[Inject]
		public IEventDispatcher dispatcher{get;set;}

		public MapNextElements elements;
		
		public void init()
		{
			// Reads MapNextElements from the same object, which is where MapDexView adds this
			// view.
			elements = GetComponent<MapNextElements>();
			if(elements != null && elements.button != null)
			{
				EventDelegate.Add(elements.button.onClick, OnPressed);
			}
		}

		private void OnPressed()
		{
			dispatcher.Dispatch(PRESSED);
		}

		public void SetVisible(bool visible)
		{
			foreach(Transform child in transform)
			{
				NGUITools.SetActive(child.gameObject, visible);
			}
		}

	}
}
