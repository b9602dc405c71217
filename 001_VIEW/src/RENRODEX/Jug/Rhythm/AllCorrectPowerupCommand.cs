/*
 * Turns the next run of unattempted moments into correct ones for the all-correct powerup, then
 * asks for the stream to refresh.
 */
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class AllCorrectPowerupCommand : EventCommand
	{
		[Inject]
		public IRhythmModel model{ get; set; }

		[Inject]
		public ISequenceModel sequenceModel { get; set; }

		[Inject]
		public IPowerupModel powerupModel { get; set; }

		public override void Execute()
		{
			// The window starts at whichever is later: half a hit window before now, or the end of
			// the previous activation. For example, time 10 and hitWindow 0.4 give 9.8, but an
			// allCorrectTime of 12 moves the start to 12.
			double from = model.time - (model.hitWindow / 2);
			double start = powerupModel.allCorrectTime > from ? powerupModel.allCorrectTime : from;
			SequenceCrawler iter = sequenceModel.GetIterator();
			// Skips moments at or before start, and any moment already attempted.
			while(iter.moment != null && (iter.moment.time <= start || iter.moment.status != MomentVO.Status.UNATTEMPTED))
			{
				iter.Advance();
			}
			double end = start;
			// Changes at most allCorrectLength moments, fewer if the sequence ends. Each one gets
			// its subjectId as its id, and allCorrectTime becomes the last one's time so a new
			// activation carries on past them.
			for(int i = 0; i < powerupModel.allCorrectLength && iter.moment != null; i++)
			{
				iter.moment.id = iter.moment.subjectId;
				end = iter.moment.time;
				iter.Advance();
			}
			powerupModel.allCorrectTime = end;
			dispatcher.Dispatch("REFRESH_STREAM");
		}
	}

}
