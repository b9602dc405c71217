/*
 * Hides the speed/accuracy view when it registers, then waits for MODEL_LOAD_COMPLETE. On that
 * event it shows the view, starts the activity's speed timer and passes the activity state to the
 * view, but only if the model has an activityState.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class SpeedAccuracyModMediator : EventMediator
    {
        [Inject]
        public SpeedAccuracyModView view { get; set; }
        
        [Inject]
        public IAdvModel model { get; set; }
        
        public override void OnRegister ()
        {
            // The view's init looks up its elements component, so it runs before anything else
            // touches the view.
            view.init();
            view.Hide();
            dispatcher.AddListener(AdvEvents.MODEL_LOAD_COMPLETE, OnReady);
        }
        
        public override void OnRemove ()
        {
            dispatcher.RemoveListener(AdvEvents.MODEL_LOAD_COMPLETE, OnReady);
        }
        
        public void OnReady()
        {
            if (model.activityState != null)
            {
                view.Show();
                // The timer starts before setState, so the UpdateStars call inside setState
                // already reads elapsed time from a running timer.
                model.activityState.StartSpeedTimer();
                view.setState(model.activityState);
            }
        }
    }
}
