/*
 * A button that shows how many of one configured powerup the player holds and dispatches ACTIVATE
 * with that powerup when pressed down.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class PowerupView : View
    {
        public const string ACTIVATE = "ACTIVATE";

        public UILabel count;
        public Powerup powerup;

        [Inject] public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }
        [Inject] public IPowerupModel powerupModel { get; set; }

        public void init()
        {
            SetCount(powerupModel.Count(powerup));
        }

        public void SetCount(Powerup incoming, int _count)
        {
            // Updates for other powerups are ignored, so one broadcast can feed several views.
            if(incoming == powerup)
            {
                SetCount(_count);
            }
        }

        private void SetCount(int _count)
        {
            // A zero or negative count shows "+" instead of a number: 3 shows "3" and 0 shows "+".
            if(_count > 0)
            {
                count.text = string.Empty + _count;
            }
            else
            {
                count.text = "+";
            }
        }

        public void OnPress(bool down)
        {
            // Only the press with down true dispatches, so a release does not send a second
            // ACTIVATE.
            if(down)
            {
                dispatcher.Dispatch(ACTIVATE, powerup);
            }
        }

        public void SetVisible(bool visible)
        {
            NGUITools.SetActive(gameObject, visible);
        }
    }
}
