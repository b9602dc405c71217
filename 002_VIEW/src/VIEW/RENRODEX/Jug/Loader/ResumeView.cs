/*
 * Reports Unity's application pause callback as a PAUSE or RESUME event and adjusts the target
 * frame rate. On resume the rate is set to 30. On pause, a call scheduled with Invoke sets it to
 * 60 two seconds later.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class ResumeView : View
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public static readonly string RESUME = "RESUME";
        public static readonly string PAUSE = "PAUSE";

        public void init()
        {
        }

        /// <summary>
        /// Unity passes true when the app is paused and false when it resumes.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                dispatcher.Dispatch(RESUME);
                Application.targetFrameRate = 30;
            }

            if (pauseStatus)
            {
                dispatcher.Dispatch(PAUSE);
                Invoke("WaitToResetFPS", 2);
            }
        }

        void WaitToResetFPS()
        {
            Application.targetFrameRate = 60;
        }
    }
}
