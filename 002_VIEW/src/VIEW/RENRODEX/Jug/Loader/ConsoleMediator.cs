using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// Runs each line typed into the console through the shell executer, while QA tools are
    /// allowed, and shows or hides the console from the loader model's showConsole flag.
    /// </summary>
    public class ConsoleMediator : EventMediator
    {
        [Inject]
        public ConsoleView view { get; set; }

        [Inject]
        public ILoaderModel model { get; set; }

        [Inject]
        public IQAModel qaModel { get; set; }

        public override void OnRegister()
        {
            view.init();
            view.dispatcher.AddListener(ConsoleView.SUBMIT, OnSubmit);
            model.dispatcher.AddListener("MODEL_CONSOLE_VISIBILITY_CHANGE", OnVisibilityChanged);
            OnVisibilityChanged();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ConsoleView.SUBMIT, OnSubmit);
            model.dispatcher.RemoveListener("MODEL_CONSOLE_VISIBILITY_CHANGE", OnVisibilityChanged);
        }

        private void OnSubmit(IEvent evt)
        {
            string line = evt.data as string;
            if (!qaModel.allowQATools)
            {
                Debug.LogWarning("Console closed: QA tools are not allowed.");
                return;
            }
            Debug.Log("> " + line);
            ShellExecuter.Instance.Execute(line);
        }

        private void OnVisibilityChanged()
        {
            view.SetVisible(model.showConsole);
        }
    }
}
