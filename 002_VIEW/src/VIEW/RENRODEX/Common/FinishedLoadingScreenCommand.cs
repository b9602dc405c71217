/*
 * Tells the loading service to clean up its textures once the loading screen is finished.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class FinishedLoadingScreenCommand : EventCommand
	{
		[Inject]
		public ILoadingService loadingService { get; set; }
		
		public override void Execute()
		{
			loadingService.CleanupTextures();
		}
	}
}
