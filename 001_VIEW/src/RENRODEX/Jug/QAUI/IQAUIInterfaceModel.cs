/*
 * Holds activity, goal and mod type strings alongside a read-only event dispatcher.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.QAUI{
	public interface IQAUIInterfaceModel{
		IEventDispatcher dispatcher { get; }
		
		string activityID { get; set; }
		string goalID { get; set; }
		string modType { get; set; }
	}
}
