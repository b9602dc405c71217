/*
 * Loads a scene, full or additive, on LOAD_LEVEL or LOAD_LEVEL_ADDITIVE, taking the scene name
 * from the event data. Once the view reports the load done, it dispatches the follow-up chain. The
 * chain gathers game objects under the context view for the loaded scene, sets ambient audio, and
 * then announces LEVEL_LOAD_COMPLETE.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv {
    public class LevelLoadChainMediator : EventMediator {

        [Inject]
        public LevelLoadChainView view { get; set; }

        /// Model for retrieving data.
        [Inject]
        public IAdvModel model { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.ITimingService timer { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.IEventTimerService eventTimerService { get; set; }

		public override void OnRegister()
        {
			dispatcher.AddListener("LOAD_LEVEL", OnLoadLevel);
			dispatcher.AddListener("LOAD_LEVEL_ADDITIVE", OnLoadLevelAdditive);
			view.dispatcher.AddListener(LevelLoadChainView.LOAD_COMPLETE, OnComplete);
			view.init();
        }

        public override void OnRemove()
        {
			view.dispatcher.RemoveListener(LevelLoadChainView.LOAD_COMPLETE, OnComplete);
			dispatcher.RemoveListener("LOAD_LEVEL", OnLoadLevel);
			dispatcher.RemoveListener("LOAD_LEVEL_ADDITIVE", OnLoadLevelAdditive);
        }
		
		private string scene;				

		private void OnLoadLevel(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			// Data that is not a string becomes null here and takes the empty-name path in Load.
			string name = evt.data as string;
			Load(name, false);
		}

		private void OnLoadLevelAdditive(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			string name = evt.data as string;
			Load(name, true);
		}

		private void Load(string name, bool additive)
		{
			// Stored before the check so that OnComplete's GatherParams carries the requested
			// name, even when it is empty.
			scene = name;
			if (!string.IsNullOrEmpty(name)) {
				view.LoadLevel(name, additive);
			} else {
				Debug.LogError("Name cannont be null or empty!!!");
				// An empty name still runs the completion chain through the event timer service,
				// so listeners waiting for LEVEL_LOAD_COMPLETE are not left waiting.
				eventTimerService.RunOnce(OnComplete, 0);
			}
		}
		
		private void OnComplete() {
			dispatcher.Dispatch("COMMAND_GATHER_GAMEOBJECTS", new VIEW.RENRODEX.Common.GatherParams() {root = contextView, scene = scene} );
			dispatcher.Dispatch("COMMAND_SET_AMBIENT_AUDIO_LOADING_LEVELS", contextView);
			dispatcher.Dispatch("LEVEL_LOAD_COMPLETE");

		}
    }
}
