using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Adventure;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	/// <summary>
	/// Only declares injected dependencies.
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
	}
}
