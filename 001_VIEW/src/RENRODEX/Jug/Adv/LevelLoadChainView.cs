/*
 * Starts an asynchronous scene load, watches it from Update, and dispatches LOAD_COMPLETE a couple
 * of frames after Unity reports it done.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Jug.Adv {
    public class LevelLoadChainView : View {

        // This is how your View will communicate "up" to the rest of the app
        // To listen: view.dispatcher.AddListener(LevelLoadChainView.EVENT, callback);
        internal const string LOAD_COMPLETE = "LOAD_COMPLETE";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }
        
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public void init() {
        }
		
		/// <summary>
		/// Only one load is tracked; a second LoadLevel replaces the operation being watched.
		/// </summary>
		AsyncOperation asyncOp = null;
		int extraFrameDelay = 2;
		int frameNum = -1;

		// Update is called once per frame
		void Update () {
			if (dispatcher == null) {
				return;
			}
		
			if (asyncOp != null && asyncOp.isDone) {               		
				asyncOp = null;

				// Delays the event. The frame that sees isDone sets 2 and counts down to 1, and
				// the next frame counts down to 0. The frame after that dispatches and drops to
				// -1, which stops the countdown.
				frameNum = extraFrameDelay;
			}

			if (frameNum >= 0) {
				if (frameNum == 0) {
					dispatcher.Dispatch(LOAD_COMPLETE);
				}
				frameNum--;
			}
		}
		
		public void LoadLevel(string level, bool additive = false) {
			// Keeps the context view's object across a non-additive load, which would otherwise
			// unload it with the old scene.
			DontDestroyOnLoad(contextView);

			if (!additive) {
				asyncOp = SceneManager.LoadSceneAsync(level);
			} else {
				asyncOp = SceneManager.LoadSceneAsync(level, LoadSceneMode.Additive);
			}
		}
	}
}
