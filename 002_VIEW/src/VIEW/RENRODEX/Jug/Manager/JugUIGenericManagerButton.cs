/*
 * Generic button that dispatches its configurable EVENT_NAME with true on the cross-context
 * dispatcher. It wires itself up in Unity's Start and calls base.init there, rather than
 * overriding init.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIGenericManagerButton : BaseMenuView
	{
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher { get; set; }

		public UIButton button;

		/// <summary>
		/// Public, so a value set in the inspector replaces this default for each instance.
		/// </summary>
		public string EVENT_NAME = "COMMAND_SET_QUEST_STATUS_VISIBLE";

		private void Start()
		{
			if (this.button == null)
			{
				Debug.LogError("Must provide a button refernce to " + this.GetType());
			}
			else 
			{
				EventDelegate.Add(button.onClick, OnPress);
			}
			base.init();
		}

		private void OnPress()
		{
			crossDispatcher.Dispatch(EVENT_NAME, true);
		}
	}
}
