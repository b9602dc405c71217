/*
 * Hides the loading screen through the loading service. The timing and analytics services are
 * injected but not used in Execute.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class HideLoadingScreenCommand : EventCommand
	{
		[Inject]
		public ILoadingService loadingService { get; set; }
		
		[Inject] 
		public ITimingService timingService {get;set;}
		
		[Inject(AnalyticsServiceType.ALL)] 
		public IAnalyticsService analytics { get; set; }

		public override void Execute()
		{
			loadingService.Hide();
		}

	}
}
