/*
 * Holds four command names as private fields, matching the event names bound in AutobotContext;
 * AutobotStartCommand passes a new instance to the console register service's RegisterAll.
 */
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.framework.api;
using strange.framework.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Autobot
{
	public class AutobotCommands
	{
    	private string autobot_wait_time = "WAIT_TIME";
		private string autobot_wait_module = "WAIT_MODULE";
		private string autobot_wait_widget = "WAIT_WIDGET";
		private string autobot_press = "PRESS";
	}
}
