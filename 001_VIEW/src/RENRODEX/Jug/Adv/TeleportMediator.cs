/*
 * Turns the view's TELEPORT event into a COMMAND_TELEPORT dispatch on the context dispatcher, with
 * the view's teleportTag as the payload.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Views;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;


using strange.extensions.mediation.impl;




namespace VIEW.RENRODEX.Jug.Adv {
    public class TeleportMediator : EventMediator
    {
        [Inject]
        public TeleportView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }


      /**********************************
      *Mediator methods
      ***********************************/

         public override void OnRegister ()
		{
			view.init();
			view.dispatcher.AddListener(TeleportView.TELEPORT, OnTeleport);

		}
		public override void OnRemove ()
		{
			// Unsubscribing here stops a removed view from triggering further teleports through
			// this mediator.
			view.dispatcher.RemoveListener(TeleportView.TELEPORT, OnTeleport);

		}

        private void OnTeleport()
        {
            // The tag is read when the event fires, so the value on the view at that moment is
            // what gets sent.
            dispatcher.Dispatch(CommandTeleport.COMMAND_TELEPORT, view.teleportTag);
        }
    }
}
