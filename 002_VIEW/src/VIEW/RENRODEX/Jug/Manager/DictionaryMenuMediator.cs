/*
 * Wires the dictionary menu view to the manager model. It initialises the view, applies the
 * model's current visibility, and on each visibility-change event either shows the view and
 * refills its words or hides it. The view's OPEN and CLOSE events are listened to, but their
 * handlers do nothing.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class DictionaryMenuMediator : EventMediator
    {
        [Inject]
        public DictionaryMenuView view { get; set; }

        [Inject]
        public IManagerModel model { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        public override void OnRegister()
        {
            view.init();

            view.dispatcher.AddListener(DictionaryMenuView.CLOSE, OnClose);
            view.dispatcher.AddListener(DictionaryMenuView.OPEN, OnOpen);

            dispatcher.AddListener("MODEL_DICTIONARY_MENU_VISIBILITY_CHANGED", OnVisibilityChange);

            // Initial visibility comes from the model, but words are filled in only when a later
            // visibility event reports the menu shown.
            view.SetVisible(model.showDictionaryMenu);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(DictionaryMenuView.CLOSE, OnClose);
            view.dispatcher.RemoveListener(DictionaryMenuView.OPEN, OnOpen);

            dispatcher.RemoveListener("MODEL_DICTIONARY_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
        }

        private void OnVisibilityChange()
        {
            if(model.showDictionaryMenu)
            {
                // SetupWords runs on every show, adding rows for new words and updating the counts
                // of words already listed.
                view.Show();
                view.SetupWords();
            }
            else
            {
                view.Hide();
            }
        }

        private void OnClose()
        {
        }

        private void OnOpen()
        {
        }
    }
}
