/*
 * Destroys the loaded music clip and clears the model's reference, which dispatches MUSIC_CHANGED.
 * With no clip loaded, it does nothing.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class UnloadMusicCommand : EventCommand
    {
        [Inject]
        public IRhythmModel model { get; set; }

        public override void Execute()
        {
            if (model.music != null)
            {
                Object.Destroy(model.music);
                model.music = null;
            }
        }
    }
}
