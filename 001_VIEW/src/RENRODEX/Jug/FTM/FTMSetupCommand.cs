/*
 * Runs once per model to lay out the first-time menu flow. After a timer delay it queues shell
 * commands that set the native language and open the language, login, welcome and gender popups as
 * needed. It then queues the lexicon setup and the map load. It also preloads avatar data and
 * hides the loading screen.
 */
namespace VIEW.RENRODEX.Jug.FTM
{
	using VIEW.RENRODEX.Common;
	using UnityEngine;
	using VIEW.RENRODEX.Jug.Common;
	using Globals = VIEW.RENRODEX.Common.Model.Globals;
	using strange.extensions.command.impl;

	public class FTMSetupCommand : EventCommand
	{
		/// <summary>
		/// Every line queued in DelayedSetup and QueueMenus goes onto this per-instance shell.
		/// </summary>
		Shell shell = new Shell ();

		public FTMSetupCommand ()
		{

		}

		[Inject] public IFTMModel model { get; set; }

		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		[Inject] public IEventTimerService eventTimerService { get; set; }

		[Inject] public IVariationService variationService { get; set; }
		[Inject] public IDownloadService downloadService { get; set; }

		public override void Execute ()
		{			
			//Don't allow it to run multiple times.
			if (model.alreadyLoadedSpreadsheet)
			{
				return;
			}
			// The flag is set before the delayed work begins, so a second Execute that arrives in
			// the meantime also returns early.
			model.alreadyLoadedSpreadsheet = true;

			//this was causing issues with evaluating skill level because it defaulted to skl_begin
			gameConfigModel.skillLevel = null;

			//retain before asynchronous method call
			this.Retain ();

			//spread pop-up opening among cycles
			this.eventTimerService.RunOnce (DelayedSetup, 0);
		}

		private void DelayedSetup ()
		{
			// The device language is used only for a player with no saved config values, and only
			// when that language is supported and is not English. For example, a new player on a
			// French device gets choose_native_language French.
			if (!gameConfigModel.hasValues && this.variationService.NativeLanguageSupport (Application.systemLanguage) && Application.systemLanguage != SystemLanguage.English)
			{
				shell.Queue("choose_native_language " + Application.systemLanguage.ToString());
				QueueMenus();
			}
			else if(!string.IsNullOrEmpty(gameConfigModel.nativeLanguage)){
				shell.Queue("choose_native_language " + gameConfigModel.nativeLanguage);
				QueueMenus();
			}
			else
			{
				QueueMenus();
			}


			AvatarData.Instance.downloadService = this.downloadService as DownloadService;
			AvatarData.Instance.Preload ();
			
			// Release comes after the loading screen is hidden, pairing with the Retain in
			// Execute.
			dispatcher.Dispatch ("COMMAND_HIDE_LOADING_SCREEN");
			this.Release ();
		}

		private void QueueMenus ()
		{
			// The language popup opens when no native language is set yet, or every time when
			// env.always_show_languages is true.
			if (string.IsNullOrEmpty (gameConfigModel.nativeLanguage) || Globals.Instance.Get<bool> ("env.always_show_languages")) 
			{
				shell.Queue("show_popup LanguageSelectPopup");
			}

			if(Globals.Instance.Get<bool>("env.requireLogin"))
			{
				shell.Queue("show_popup Authentication");
			}

			// The welcome popup's name comes from the sheet config. It is skipped for a player
			// logged in to Facebook or when that name is empty.
			if (!Facebook.Unity.FB.IsLoggedIn && !string.IsNullOrEmpty(Globals.Instance.Get<string>("sheet.config.ftm_welcome_screen.value")))
			{
				shell.Queue("show_popup " + Globals.Instance.Get<string>("sheet.config.ftm_welcome_screen.value"));
			}

			if (!gameConfigModel.hasValues) {
				shell.Queue ("show_popup GenderSelectPopup");
			}

			// These two lines are queued in every branch, after any popups.
			shell.Queue("setup_lexicon");
			shell.Queue("ftm_load_map");
		}

	}
}
