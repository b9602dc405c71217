/*
 * Destroys the model's last audio GameObject if there is one and clears the reference. showReplay
 * is set false even when there was no audio.
 */
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ClearAudioCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            if(model.lastAudio != null)
            {
                UnityEngine.GameObject.Destroy(model.lastAudio);
                model.lastAudio = null;
            }

            model.showReplay = false;
        }


    }




}
