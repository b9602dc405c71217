/*
 * Shows the current activity ID, modifier type and goal ID in a QA overlay whose visibility
 * follows the QA model. On register, the view hides itself. Listeners are then attached to the QA
 * model's visibility event and to the three ID-change events, and the labels are filled once.
 * OnRemove detaches the same four listeners.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.QAUI {
    public class ActiveAdvInfoMediator : EventMediator {
        [Inject] public ActiveAdvInfoView view { get; set; }
        [Inject] public IQAModel qaModel { get; set; }
        [Inject] public IQAUIModel model { get; set; }
        [Inject] public IStringIndirectionService stringService { get; set; }
        [Inject] public IPopupFactoryService popupFactory { get; set; }
        [Inject] public IQAUIInterfaceModel qaUIInterfaceModel { get; set; }

        public override void OnRegister() {
            view.init ();
            qaModel.dispatcher.AddListener ("QA_UI_VISIBLE_CHANGED", OnVisibilityChanged);
            qaUIInterfaceModel.dispatcher.AddListener (QAUIInterfaceEvents.ACTIVITY_ID_CHANGED, SetInfo);
            qaUIInterfaceModel.dispatcher.AddListener (QAUIInterfaceEvents.GOAL_ID_CHANGED, SetInfo);
            qaUIInterfaceModel.dispatcher.AddListener (QAUIInterfaceEvents.MOD_TYPE_CHANGED, SetInfo);
            // Fills the labels at once, so they show current values before any change event
            // arrives.
            SetInfo ();
        }

        public override void OnRemove () {
            qaModel.dispatcher.RemoveListener ("QA_UI_VISIBLE_CHANGED", OnVisibilityChanged);
            qaUIInterfaceModel.dispatcher.RemoveListener (QAUIInterfaceEvents.ACTIVITY_ID_CHANGED, SetInfo);
            qaUIInterfaceModel.dispatcher.RemoveListener (QAUIInterfaceEvents.GOAL_ID_CHANGED, SetInfo);
            qaUIInterfaceModel.dispatcher.RemoveListener (QAUIInterfaceEvents.MOD_TYPE_CHANGED, SetInfo);
        }

        private void OnVisibilityChanged () {
            // Visibility is read from qaModel, not from an event payload; the labels are refreshed
            // too, so a panel that becomes visible shows the current IDs.
            view.SetVisible (qaModel.qaUIVisible);
            SetInfo ();
        }

        private void SetInfo () {
            // All three change events share this handler, and it re-sends every field, so
            // whichever ID changed is covered.
            view.SetInfo (qaUIInterfaceModel.activityID, qaUIInterfaceModel.modType, qaUIInterfaceModel.goalID);
        }
    }
}
