/*
 * Runs once when the quest context starts: it asks for the loading screen to be hidden, turns off
 * the non-main UI cameras through the module manager, and logs the start.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Quest
{
	public class QuestStartCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)] public GameObject contextView { get; set; }
		[Inject(ContextKeys.CONTEXT_DISPATCHER)] public IEventDispatcher ctxdispatcher { get; set; }
		[Inject] public IQuestModel model { get; set; }
		[Inject] public IConsoleRegisterService consoleRegisterService { get; set; }
		[Inject] public IModuleManagerService moduleManagerService { get; set; }

		public override void Execute ()
		{
			dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN");

			moduleManagerService.TurnOffNonMainUICameras();

			Debug.Log("Starting Quest Pack Viewer");
		}
	}
}
