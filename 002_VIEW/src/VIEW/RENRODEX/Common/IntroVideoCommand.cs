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
		/// Plays the intro only when env.playIntro is set: the localized one, else the configured
		/// one; with neither it returns before any logging.
		/// </summary>
		public override void ShellExec (string[] args)
		{	
			if (!Globals.Instance.Get<bool>("env.playIntro"))
			{
				return;
			}

			// Languages with a localized video replace this configured path.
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
			else if (string.IsNullOrEmpty(videoPath))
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
