using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	public class IntroVideoCommand : ShellCommand
	{	
		[Inject (AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics { get; set; }
		
		[Inject]
		public IGameConfigModel gameModel { get; set; }
		
		/// <summary>
		/// Plays a localized intro only when env.playIntro is set; languages without a localized
		/// video return before any logging.
		/// </summary>
		public override void ShellExec (string[] args)
		{	
			if (!Globals.Instance.Get<bool>("env.playIntro"))
			{
				return;
			}

			// This configured path is always replaced or abandoned by the branches below.
			string videoPath = Globals.Instance.Get<string>("sheet.config.intro_video.value");

			// The China flag picks the Simplified Chinese video whatever the native language is.
			if (gameModel.nativeLanguage == "ChineseSimplified" || Globals.Instance.Get<bool>("env.china"))
			{
				videoPath = "intro/zhs/Lisa_intro.mp4";
			}
			else if (gameModel.nativeLanguage == "Spanish")
			{
				videoPath = "intro/es/Lisa_intro.mp4";
			}
			else if (gameModel.nativeLanguage == "Portuguese")
			{
				videoPath = "intro/pt/Lisa_intro.mp4";
			}
			else
			{
				return;
			}

			analytics.LogScreen("Intro Video", null);

			ShellExecuter exec = ShellExecuter.Instance;

			exec.Execute("play_video " + videoPath, null);

			// Marked as watched once playback is requested, not when it finishes.
			Globals.Instance.Set("prefs.introWatched", true);

		}
	}
}
