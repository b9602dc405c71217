/*
 * Event names that FTMContext binds to the quit command and the menu setup command.
 */
namespace VIEW.RENRODEX.Jug.FTM
{
	public class FTMEvent
	{
		public const string COMMAND_QUIT = "COMMAND_QUIT";
		public const string COMMAND_SETUP_MENU = "COMMAND_SETUP_MENU";
	}
}
