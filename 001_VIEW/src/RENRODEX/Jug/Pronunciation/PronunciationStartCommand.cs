using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	/// <summary>
	/// Starts an activity: registers the module and its console commands, resets the state
	/// machines, and has the AssetLoader load the sheet named by runtime.pronunciation.sheet.
	/// </summary>
	public class PronunciationStartCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IConsoleService consoleService { get; set; }

		[Inject]
		public IModuleManagerService moduleManagerService { get; set; }

		[Inject]
		public AssetLoader assetLoader { get; set; }

		[Inject]
		public Manager.IManagerConfigModel managerConfigModel { get; set; }

		[Inject]
		public PronunciationAnalytics pronunciationAnalytics { get; set; }

		[Inject]
		public IConsoleRegisterService consoleRegisterService { get; set; }

		public override void Execute()
		{
			// The menu's exit button and exit_pronunciation both end in MODULE_MENU_EXIT, which
			// runs PronunciationQuitCommand; it undoes each of these registrations.
			moduleManagerService.Add("Pronunciation", contextView, dispatcher, "MODULE_MENU_EXIT");
			managerConfigModel.enableExitButton = true;
			consoleRegisterService.RegisterAll(new PronunciationCommands());
			consoleService.Register("exit_pronunciation", () => dispatcher.Dispatch("MODULE_MENU_EXIT"));

			// The activity runs the sheet's rows unless its launcher gave a content list.
			if (Globals.Instance.Get<List<string>>(PronunciationVars.CONTENT) == null)
			{
				Globals.Instance.Set(PronunciationVars.CONTENT, new List<string>());
			}
			StateMachine.Instance.Reset();
			ContentStateMachine.Instance.Reset();
			Recorder.Instance.Reset();

			Debug.Log("Pronunciation: loading activity " + Globals.Instance.Get<string>(PronunciationVars.ACTIVITY_ID)
				+ " from sheet " + Globals.Instance.Get<string>(PronunciationVars.SHEET_ID));
			pronunciationAnalytics.LoadStart();
			assetLoader.LoadData();
		}
	}
}
