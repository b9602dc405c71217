/*
 * Keeps the subtitle view in step with the adventure model and the prefs.voiceEnabled setting.
 * Model events push the subtitle text, replay visibility and face-camera position into the view,
 * and the voice preference gates the replay button. A replay click in the view is re-sent on the
 * mediator's dispatcher as PLAY_LAST_AUDIO. On registration it also reads the current values once,
 * so the view is correct before any event arrives.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Views;


namespace VIEW.RENRODEX.Jug.Adv
{
    public class SubtitleMediator : EventMediator
    {
        [Inject] public SubtitleView view { get; set; }
        [Inject] public IAdvModel model { get; set; }
        [Inject] public IGameConfigModel gameConfigModel { get; set; }
        
        public override void OnRegister()
        {
            model.dispatcher.AddListener( Messages.SUBTITLE_CHANGED, OnSubtitleChanged);
            model.dispatcher.AddListener(Messages.SHOW_REPLAY_CHANGED, OnShowReplayChanged);
            model.dispatcher.AddListener(Messages.CAMERA_CENTER_CHANGED, onCameraCenterChanged);
            Globals.Instance.AddListener("prefs.voiceEnabled", OnSoundSettingsChanged, true);
            
            view.dispatcher.AddListener(SubtitleView.PLAY_LAST_AUDIO, onViewPlayLastAudio);

            // init must come before the initial reads below, because SetText loops over the labels
            // that init collects.
            view.init();
            OnSubtitleChanged();
            onCameraCenterChanged();
            OnSoundSettingsChanged();
        }
        
        public override void OnRemove()
        {
            // If the model or its dispatcher is unset, nothing is removed at all, including the
            // view and Globals listeners.
            if (model == null || model.dispatcher == null)
            {
                return;
            }
            
            model.dispatcher.RemoveListener( Messages.SUBTITLE_CHANGED, OnSubtitleChanged);
            model.dispatcher.RemoveListener(Messages.SHOW_REPLAY_CHANGED, OnShowReplayChanged);
            model.dispatcher.RemoveListener(Messages.CAMERA_CENTER_CHANGED, onCameraCenterChanged);
            view.dispatcher.RemoveListener(SubtitleView.PLAY_LAST_AUDIO, onViewPlayLastAudio);

            Globals.Instance.RemoveListener("prefs.voiceEnabled", OnSoundSettingsChanged);
        }

        private void OnSoundSettingsChanged()
        {
            // The replay button needs both voice enabled and model.showReplay; OnShowReplayChanged
            // computes the same AND, so a change to either input re-checks both.
            view.SetReplayVisible(Globals.Instance.Get<bool>("prefs.voiceEnabled") && model.showReplay);
        }

        private void OnSubtitleChanged()
        {
            view.SetText(model.subtitle);
        }

        private void OnShowReplayChanged()
        {
            view.SetReplayVisible(model.showReplay && Globals.Instance.Get<bool>("prefs.voiceEnabled"));
        }

        private void onCameraCenterChanged()
        {
            view.SetFaceCameraPosition(model.faceCameraPosition);
        }

        /// <summary>
        /// The view's event object is dropped; only the message name is forwarded.
        /// </summary>
        private void onViewPlayLastAudio(IEvent evt)
        {
            dispatcher.Dispatch(Messages.PLAY_LAST_AUDIO);
        }
    }
}
