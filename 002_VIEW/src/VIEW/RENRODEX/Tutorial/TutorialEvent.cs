/*
 * Event names for the tutorial context. Most are console command names. TUTORIAL_BUTTON_PRESSED is
 * dispatched by ButtonPressMediator with the pressed widget.
 */
using System.Collections.Concurrent;

using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class TutorialEvent
	{
		public const string COMMAND_ARROW				= "COMMAND_ARROW";
		public const string COMMAND_TEXT				= "COMMAND_TEXT";
		public const string COMMAND_PARTICLES			= "COMMAND_PARTICLES";
		public const string COMMAND_MODAL				= "COMMAND_MODAL";
		public const string COMMAND_CLEAR				= "COMMAND_CLEAR";
        public const string COMMAND_CLEAR_ON_PRESS      = "COMMAND_CLEAR_ON_PRESS";

		/// <summary>
		/// These two match the literal names TutorialCommands stores for showing and hiding menus.
		/// </summary>
		public const string COMMAND_SHOW_MENU			= "COMMAND_SHOW_MENU";
		public const string COMMAND_HIDE_MENU			= "COMMAND_HIDE_MENU";

		public const string COMMAND_QUIT				= "COMMAND_QUIT";

        public const string TUTORIAL_BUTTON_PRESSED     = "TUTORIAL_BUTTON_PRESSED";
	}
}
