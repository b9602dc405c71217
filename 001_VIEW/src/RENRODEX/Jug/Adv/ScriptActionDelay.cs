/*
 * Holds a script element for a number of seconds taken from its first parameter, then finishes it
 * unless it was aborted first. A zero delay finishes at once inside Execute. A positive delay is
 * scheduled once through the injected timer service.
 */
using System;
using System.Timers;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ScriptActionDelay : ScriptActionBase
    {
        public const string ActionKey = "delay";

        [Inject] public IEventTimerService timer {get;set;}

        public ScriptActionDelay(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, 
            ScriptActionParam p4,  ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
        {
            // When the factory's expression evaluation returns no result, this value is
            // float.MinValue, which ValidateParams rejects.
            delayTime = p1.Float;
        }

        public static new System.Type GetActionParamType(int index)
        {
            switch (index)
            {
                case 0: return typeof(float);
            }

            return null;
        }

        private float delayTime { get; set; }
      
        protected override bool ValidateParams()
        {
            // Zero is allowed and means finish immediately; negative values make DoExecute skip
            // the element with a warning.
            return delayTime >= 0;
        }

        protected override bool Execute()
        {
            // Having trouble checking if Time is running on startup (resulting in NaNs), so I'm not going to check for that right now
            if (delayTime > 0) {
                timer.RunOnce(Complete, delayTime);
            } else {
                Complete();
            }

            return true;
        }

        /// <summary>
        /// The timer still fires after Abort, so this check keeps an aborted delay from completing
        /// the element.
        /// </summary>
        private void Complete() {
            if (!aborted) {
                Finish ();
            }
        }
    }
}
