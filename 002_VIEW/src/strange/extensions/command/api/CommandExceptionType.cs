/*
 * Declares three command error kinds: execute override, null binding and bad constructor.
 */
namespace strange.extensions.command.api
{
	public enum CommandExceptionType
	{
		EXECUTE_OVERRIDE,
		NULL_BINDING,
		BAD_CONSTRUCTOR
	}
}
