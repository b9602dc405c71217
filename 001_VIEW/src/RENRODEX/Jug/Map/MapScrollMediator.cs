/*
 * Initialises MapScrollView on register and makes its object the NGUI fall-through target, so
 * input that hits no collider reaches the map scroller. The target is set again on every
 * MODULE_FOCUSED event.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapScrollMediator : EventMediator
	{
		[Inject]
		public MapScrollView 		view {get; set;}

		public override void OnRegister()
		{
			dispatcher.AddListener("MODULE_FOCUSED", OnModuleFocused);
			view.init();
			view.GetCameraEvents();
		}
		
		public override void OnRemove()
		{
			dispatcher.RemoveListener("MODULE_FOCUSED", OnModuleFocused);
		}

		private void OnModuleFocused()
		{
			view.GetCameraEvents();
		}
	}
	
}
