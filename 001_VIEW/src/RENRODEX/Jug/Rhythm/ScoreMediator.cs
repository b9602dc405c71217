/*
 * Keeps the score view in sync with two models. SCORE_CHANGED from the score model rewrites the
 * label with score.score, and SHOW_SCORE_CHANGED from the rhythm model sets visibility from
 * model.showScore. Both handlers also run once at registration, so the view starts with current
 * values.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ScoreMediator : EventMediator
    {
        [Inject] public ScoreView view { get; set; }
        [Inject] public IScoreModel score { get; set; }
        [Inject] public IRhythmModel model { get; set; }

        public override void OnRegister()
        {
            view.init();

            // Game Model
            score.dispatcher.AddListener("SCORE_CHANGED", OnScoreChanged);
            model.dispatcher.AddListener("SHOW_SCORE_CHANGED", OnShow);

            OnScoreChanged();
            OnShow();
        }

        public override void OnRemove()
        {
            score.dispatcher.RemoveListener("SCORE_CHANGED", OnScoreChanged);
            model.dispatcher.RemoveListener("SHOW_SCORE_CHANGED", OnShow);
        }

        private void OnScoreChanged()
        {
            view.SetText(string.Empty + score.score);
        }

        private void OnShow()
        {
            view.SetVisible(model.showScore);
        }
    }
}
