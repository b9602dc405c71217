/*
 * Sets the model's pause flag; ResumeCommand clears it again after choosing a resume delay.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class PauseCommand : EventCommand
	{
		public PauseCommand() : base()
		{
		}

		[Inject]
		public IRhythmModel model { get; set; }

		public override void Execute()
		{
			model.pause = true;
		}
	}
}
