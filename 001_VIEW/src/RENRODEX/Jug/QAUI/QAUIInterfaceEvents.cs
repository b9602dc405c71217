/*
 * Names of the events QAUIInterfaceModel dispatches when its activity id, goal id or mod type is
 * assigned; the events carry no payload.
 */
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIInterfaceEvents
	{
		public QAUIInterfaceEvents()
		{
		}
		public static readonly string ACTIVITY_ID_CHANGED = "ACTIVITY_ID_CHANGED";
		public static readonly string GOAL_ID_CHANGED = "GOAL_ID_CHANGED";
		public static readonly string MOD_TYPE_CHANGED = "MOD_TYPE_CHANGED";
	}
}
