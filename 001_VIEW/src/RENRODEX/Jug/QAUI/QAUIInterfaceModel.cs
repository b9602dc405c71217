/*
 * Holds the QA interface's activity id, goal id and mod type, and dispatches the matching
 * QAUIInterfaceEvents name after each assignment.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIInterfaceModel : IQAUIInterfaceModel
	{
		[Inject] public IEventDispatcher dispatcher { get; set; }

		private string _activityID;
		public string activityID {
			get { return _activityID; }
			// The event fires on every set, even for an unchanged value, and listeners must read
			// the new value back from the property; dispatcher must be injected before any set.
			set { _activityID = value; dispatcher.Dispatch(QAUIInterfaceEvents.ACTIVITY_ID_CHANGED);}
		}
		private string _goalID;
		public string goalID {
			get { return _goalID; }
			set { _goalID = value; dispatcher.Dispatch(QAUIInterfaceEvents.GOAL_ID_CHANGED);}
		}
		private string _modType;
		public string modType {
			get { return _modType; }
			set { _modType = value; dispatcher.Dispatch(QAUIInterfaceEvents.MOD_TYPE_CHANGED);}
		}
	}
}
