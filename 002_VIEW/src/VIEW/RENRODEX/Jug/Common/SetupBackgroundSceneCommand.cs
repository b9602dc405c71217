using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Common
{
	public class SetupBackgroundSceneCommand : EventCommand
	{
		[Inject]
		public IBackgroundSceneModel model { get; set; }
		
		[Inject]
		public IVCTLog log { get; set; }

		/// <summary>
		/// Drops any previous scene bundle, checks the scene's art rules, then starts the path and
		/// effects searches. Readiness is signalled last.
		/// </summary>
		public override void Execute ()
		{
			model.backgroundSceneName = null;
			if (model.backgroundScene != null) {
				// Unload(false) frees the bundle but keeps objects already loaded from it.
				model.backgroundScene.Unload (false);
			}

			//	Ensures a dirty level always unloads. It is caught in other cases too.
			model.backgroundScene = null;

			//	Since their was a scene, there shouldn't be any image or color.
			model.showBackgroundColor = false;
			model.showBackgroundImage = false;

			// Set so a later unload will swap to the Empty scene.
			model.backgroundSceneLoaded = true;
			bool rulesLoaded = true;
			if (!string.IsNullOrEmpty (model.backgroundSceneRules)) {
				// The rule result is stored but not used by anything shown.
				rulesLoaded = ArtCodeEnforcer.Instance.CheckRules (model.backgroundSceneRules, log);
			} else {
				Debug.LogWarning ("Could not find rules. Assuming success");
			}

			ArtCodeContractLibrary.Instance.RegisterAll ();
			
			dispatcher.Dispatch ("COMMAND_FIND_BACKGROUND_CAMERA_PATH");
			dispatcher.Dispatch ("COMMAND_FIND_BACKGROUND_EFFECTS");
			dispatcher.Dispatch ("MODEL_BACKGROUND_READY");
		}
	}
}
