/*
 * Connects the auto-test button to the app: when QA tools are allowed it turns the view's CLICK
 * into a START_AUTOBOT event, otherwise it destroys its own GameObject.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.QAUI
{
    public class AutoTestButtonMediator : EventMediator
    {
        [Inject] public AutoTestButtonView view { get; set; }
        [Inject] public IQAModel qaModel { get; set; }

        /// <summary>
        /// Set only when listeners were added, so OnRemove detaches only what OnRegister attached.
        /// </summary>
        private bool initialized;

        public override void OnRegister()
        {
            if (qaModel.allowQATools)
            {
                initialized = true;
                view.init();
                view.dispatcher.AddListener(AutoTestButtonView.CLICK, OnButtonClicked);
            }
            else
            {
                // The view is not initialised on this path.
                GameObject.Destroy(this.gameObject);
            }
        }

        public override void OnRemove()
        {
            if (initialized)
            {
                view.dispatcher.RemoveListener(AutoTestButtonView.CLICK, OnButtonClicked);
            }
        }

        private void OnButtonClicked()
        {
            dispatcher.Dispatch("START_AUTOBOT");
        }
    }
}
