/*
 * Defines the LABEL_CHANGED event name as a constant.
 */
using System.Collections.Concurrent;

using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Tutorial
{
    public class TutorialModelEvent 
	{
		public const string LABEL_CHANGED = "LABEL_CHANGED";
	}
}
