/*
 * A trigger volume that dispatches TELEPORT when a collider tagged as the player enters it; the
 * destination is held in teleportTag for the mediator to read.
 */
using VIEW.RENRODEX.Common;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Views;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;


namespace VIEW.RENRODEX.Jug.Adv {
    public class TeleportView : View {
        public static readonly string TELEPORT = "TELEPORT";
        [Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        public string teleportTag;
    
        public void init() {
        }

        void OnTriggerEnter(Collider c)
        {
            // Only entering counts; staying inside or leaving the trigger dispatches nothing.
            if(c.tag == CommonTags.Player)
            {
                dispatcher.Dispatch(TELEPORT);
            }
        }
    }
}
