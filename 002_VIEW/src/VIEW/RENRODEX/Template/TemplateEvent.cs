/*
 * Event names SimpleMediator dispatches to ask for a label change or a quit.
 */
namespace VIEW.RENRODEX.Template {
	public class TemplateEvent {
		public const string COMMAND_SET_LABEL = "COMMAND_SET_LABEL";
		public const string COMMAND_QUIT = "COMMAND_QUIT";
	}
}
