/*
 * Event name constants for the autobot commands; AutobotContext binds the same strings as
 * literals, so renaming one here does not change the bindings.
 */
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.command.api;
using strange.extensions.mediation.api;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Autobot
{
	public class AutobotEvent
	{
		public const string WAIT_TIME = "WAIT_TIME";
		public const string WAIT_WIDGET = "WAIT_WIDGET";
		public const string WAIT_MODULE = "WAIT_MODULE";
		public const string PRESS = "PRESS";
	}
}
