/*
 * Flips the god-mode flag on the shared score model, so each dispatch toggles it on or off.
 */
using strange.extensions.command.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class GodModeCommand: EventCommand
	{
		public GodModeCommand () : base()
		{

		}

		[Inject]
		public IScoreModel score { get; set; }

		public override void Execute ()
		{
			score.godMode = !score.godMode;
		}

	}
}
