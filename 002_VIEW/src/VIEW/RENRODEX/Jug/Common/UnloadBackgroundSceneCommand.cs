/*
 * Event command that clears the model's path and effects and asks views to destroy background
 * objects. If a background scene was loaded, it loads the Empty scene, then frees unused assets.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Jug.Common
{
	public class UnloadBackgroundSceneCommand : EventCommand
	{
		[Inject]
		public IBackgroundSceneModel model { get; set; }

		public override void Execute ()
		{
			model.path = null;
			model.effects = null;
			dispatcher.Dispatch ("VIEW_DESTORY_BACKGROUND_OBJECTS");
			if (model.backgroundSceneLoaded) {
				if(!Application.CanStreamedLevelBeLoaded("Empty")) {
					Debug.LogError ("Cannot find the Empty scene. Is it included in the build settings?");
				}else {
					SceneManager.LoadScene("Empty");
				}
			}
			Resources.UnloadUnusedAssets();
		}
	}
}
