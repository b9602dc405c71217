/*
 * Sets the model's playing flag; PLAYING_CHANGED fires only if play had not started.
 */
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class StartMusicCommand : EventCommand
    {
        [Inject]
        public IRhythmModel model { get; set; }

        public override void Execute()
        {
            model.playing = true;
        }
    }
}
