/*
 * Singleton model for QAUIContext that carries only the module name, set to QAUI in the
 * constructor, and an injected dispatcher.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIModel : IQAUIModel 
	{
		public QAUIModel()
		{
			moduleName = "QAUI";
		}

		[Inject] public IEventDispatcher dispatcher { get; set; }

		public string moduleName { get; set; }
	}
}
