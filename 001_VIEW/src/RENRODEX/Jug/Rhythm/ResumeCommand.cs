/*
 * Clears the pause flag and sets resumeTime to pauseRamp, but never less than 3: a ramp of 1.5
 * gives 3, and a ramp of 4 gives 4.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ResumeCommand : EventCommand
	{
		public ResumeCommand() : base()
		{
		}

		[Inject]
		public IRhythmModel model { get; set; }

		public override void Execute()
		{
			
			float waitTime = 3.0f;
			if(model.pauseRamp < waitTime)
			{
				model.resumeTime = waitTime;
			}
			else
			{
				model.resumeTime = model.pauseRamp;
			}
			model.pause = false;
		}
	}
}
