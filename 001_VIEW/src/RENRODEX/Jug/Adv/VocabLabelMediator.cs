/*
 * Registers this label's GameObject with the shared vocab label model and, on MODEL_READY, copies
 * the configured maximum distance and inside-object distance into the view. Until that event the
 * view keeps its own defaults of 10 and 0.25.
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
    public class VocabLabelMediator : EventMediator
    {
        [Inject]
        public VocabLabelView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IVocabLabelModel vocabLabelModel { get; set; }


      /**********************************
      *Mediator methods
      ***********************************/

         public override void OnRegister ()
		{
            view.init();
            // The model receives the GameObject itself, so other code that holds the model can
            // reach this label's components.
            vocabLabelModel.AddLabel(gameObject);
            dispatcher.AddListener(GlobalMessage.MODEL_READY, OnReady);
            dispatcher.AddListener(GlobalMessage.MODEL_READY, OnReady);

            
		}
		public override void OnRemove ()
		{
            dispatcher.RemoveListener(GlobalMessage.MODEL_READY, OnReady);
            dispatcher.RemoveListener(GlobalMessage.MODEL_READY, OnReady);
   
		}


        private void OnReady()
        {
            // Both values drive the view's per-frame depth check: one limits occlusion tests by
            // range, the other sets how close a single hit may be before it counts as a blocker.
            view.maxDistance = model.configValues.vocab_label_max_distance;
            view.insideObjectsDistance = model.configValues.vocab_label_inside_object_distance;
        }

    }
}
