/*
 * Initializes the viewboard view and subscribes to its CLICKED event, whose handler is empty; the
 * view's own OnClicked does the touch handling. Nothing is unsubscribed on removal.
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
    public class ViewboardMediator : EventMediator
    {
        [Inject]
        public ViewboardView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }


      /**********************************
      *Mediator methods
      ***********************************/

         public override void OnRegister ()
		{
            // The listener is attached before init, so it is in place before the view's Viewboard
            // component exists.
            view.dispatcher.AddListener(ViewboardView.CLICKED, Clicked);
            view.init();
		}
		public override void OnRemove ()
		{
		}

        private void Clicked()
        {
           
        }
    }
}
