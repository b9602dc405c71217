/*
 * Declares a single key value, COMMAND_POOL, for command pooling.
 */
namespace strange.extensions.command.api
{
	public enum CommandKeys
	{
		COMMAND_POOL
	}
}
