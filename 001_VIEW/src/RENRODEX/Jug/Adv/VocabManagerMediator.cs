/*
 * Passes the vocab label model's current set of active labels to the manager view whenever the
 * model reports a selection change. On MODEL_READY it copies the configured maximum label distance
 * into the view.
 */
using System.Collections.Generic;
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
    public class VocabManagerMediator : EventMediator
    {
        [Inject]
        public VocabManagerView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IVocabLabelModel vocabLabelModel { get; set; }

        public override void OnRegister ()
		{
            vocabLabelModel.dispatcher.AddListener(Messages.SELECTION_CHANGED, OnSelectedLabelsChanged);
            dispatcher.AddListener(GlobalMessage.MODEL_READY, OnReady);
            view.init();
        }

        

        

		public override void OnRemove ()
		{
            vocabLabelModel.dispatcher.RemoveListener(Messages.SELECTION_CHANGED, OnSelectedLabelsChanged);
            dispatcher.RemoveListener(GlobalMessage.MODEL_READY, OnReady);
   
		}

        private void OnSelectedLabelsChanged()
        {
            // The whole active set is passed on each change, not just the difference.
            HashSet<GameObject> selected = vocabLabelModel.ActiveLabels;
            view.SetLabels(selected);
           
        }

        private void OnReady()
        {
            // Only the maximum distance is copied here; the inside-object distance is left to each
            // label's own mediator.
            view.maxDistance = model.configValues.vocab_label_max_distance;
        }
        
    }
}
