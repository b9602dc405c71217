using VIEW.RENRODEX.Common;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Manager {

	public class JugUISetQAUIVisibleCommand : EventCommand {

		// Injects
		[Inject]
		public IQAModel model					{ get; set; }

		// Called when the command is executed
		public override void Execute() {
			// evt.data must be a boxed bool.
			bool visible = (bool)evt.data;
			model.qaUIVisible = visible;
		}
	}
}
