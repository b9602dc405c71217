/*
 * Fades out the loading screen, if a tagged object with a LoadingView exists, and then dispatches
 * MODEL_READY. The ready event is sent whether or not a loading screen was found.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class UnlockPlayerCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }

		override public void Execute()
		{
			RemoveLoadingScreen();
			dispatcher.Dispatch("MODEL_READY");
		}

		private void RemoveLoadingScreen()
		{
			GameObject loadingScreenGo = GameObject.FindGameObjectWithTag(CommonTags.LoadingScreen);
			if (loadingScreenGo != null)
			{
				VIEW.RENRODEX.Jug.Loader.LoadingView loadingScreen = loadingScreenGo.GetComponent<VIEW.RENRODEX.Jug.Loader.LoadingView>();
				// Unity's bool conversion on a component is false for a missing or destroyed
				// object, so FadeOut only runs on a live view.
				if (loadingScreen)
				{
					loadingScreen.FadeOut();
				}
			}
		}

	}
}
