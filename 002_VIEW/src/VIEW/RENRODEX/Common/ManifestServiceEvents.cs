/*
 * Event key strings for manifest readiness, connection failures, and forced or suggested updates,
 * for use with the event dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class ManifestServiceEvents
	{
		public static readonly string READY_CHANGED = "READY_CHANGED";
		public static readonly string CONNECTION_FAILURE_CHANGED = "CONNECTION_FAILURE_CHANGED";
		public static readonly string FORCE_UPDATE_CHANGED = "FORCE_UPDATE_CHANGED";
		public static readonly string SUGGEST_UPDATE_CHANGED = "SUGGEST_UPDATE_CHANGED";
	}
}
