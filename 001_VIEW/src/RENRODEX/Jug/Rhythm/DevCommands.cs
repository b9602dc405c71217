/*
 * Declares one private field that holds a command name string.
 */
namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class DevCommands
	{
		string god = "COMMAND_GOD_MODE";
	}
}
