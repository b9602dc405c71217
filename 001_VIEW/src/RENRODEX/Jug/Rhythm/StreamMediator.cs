/*
 * Routes three signals to the stream view. PLAYING_CHANGED from the rhythm model's own dispatcher
 * starts the view when playing becomes true, while MODEL_3D_OBJECTS_READY and REFRESH_STREAM on
 * the context dispatcher ask it to precache and to refresh its models. All three listeners are
 * removed in OnRemove.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class StreamMediator : EventMediator
    {
        [Inject] public StreamView view { get; set; }
        [Inject] public IRhythmModel model { get; set; }

        public override void OnRegister()
        {
            view.init();

            model.dispatcher.AddListener("PLAYING_CHANGED", OnPlayingChanged);
            dispatcher.AddListener("MODEL_3D_OBJECTS_READY", OnPrecache);
            dispatcher.AddListener("REFRESH_STREAM", OnRefresh);
        }

        public override void OnRemove()
        {
            model.dispatcher.RemoveListener("PLAYING_CHANGED", OnPlayingChanged);
            dispatcher.RemoveListener("MODEL_3D_OBJECTS_READY", OnPrecache);
            dispatcher.RemoveListener("REFRESH_STREAM", OnRefresh);
        }

        private void OnPlayingChanged()
        {
            if(model.playing)
            {
                view.Play();
            }
        }

        private void OnPrecache()
        {
            view.Precache();
        }

        private void OnRefresh()
        {
            view.RefreshModels();
        }
    }
}
