/*
 * Starts the skip view's scan whenever the rhythm model reports PLAYING_CHANGED with playing true,
 * and relays each SKIPPED_WORD from the view to the context dispatcher as VIEW_WORD_SKIPPED with
 * the same moment as data. A change to not playing does nothing here.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class SkipMediator : EventMediator
    {
        [Inject] public SkipView view { get; set; }
        [Inject] public IRhythmModel model { get; set; }

        public override void OnRegister()
        {
            view.init();

            model.dispatcher.AddListener("PLAYING_CHANGED", OnPlayingChanged);
            view.dispatcher.AddListener(SkipView.SKIPPED_WORD, OnSkip);
        }

        public override void OnRemove()
        {
            model.dispatcher.RemoveListener("PLAYING_CHANGED", OnPlayingChanged);
            view.dispatcher.RemoveListener(SkipView.SKIPPED_WORD, OnSkip);
        }

        private void OnPlayingChanged()
        {
            if(model.playing)
            {
                view.Play();
            }
        }

        private void OnSkip(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            dispatcher.Dispatch("VIEW_WORD_SKIPPED", evt.data);
        }
    }
}
