/*
 * Runs the tutorial overlay. The overlay starts hidden; START_TUTORIAL pauses the game through
 * COMMAND_PAUSE and shows step one, and the view's FINISHED resumes through COMMAND_RESUME and
 * records completion in persistence. Analytics logs a tutorial screen on start and a game screen
 * on finish, both named after model.label.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmTutorialMediator : EventMediator
    {
        [Inject] public RhythmTutorialView view { get; set; }    
        [Inject] public IRhythmModel model { get; set; }
        [Inject(AnalyticsServiceType.ALL)] public IAnalyticsService analytics { get; set; }
        
        public override void OnRegister()
        {
            view.init();

            dispatcher.AddListener("START_TUTORIAL", OnStartTutorial);
            view.dispatcher.AddListener(RhythmTutorialView.FINISHED, OnFinished);

            HideOnStart();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener("START_TUTORIAL", OnStartTutorial);
            view.dispatcher.RemoveListener(RhythmTutorialView.FINISHED, OnFinished);
        }

        private void HideOnStart()
        {
            view.SetVisible(false);
        }

        private void OnStartTutorial()
        {
            dispatcher.Dispatch("COMMAND_PAUSE");
            view.StartTutorial();
            analytics.LogScreen("rhythm_tutorial_" + model.label, (Dictionary<string, string>)null);
        }

        private void OnFinished()
        {
            dispatcher.Dispatch("COMMAND_RESUME");
            // The completion flag is written each time the tutorial finishes, not only the first
            // time.
            PersistenceModel.main.setBool("RHYTHM_TUTORIAL_COMPLETED", true);
            analytics.LogScreen("rhythm_game_" + model.label, (Dictionary<string, string>)null);
        }        
    }
}
