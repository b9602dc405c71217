using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The running modules, each with its root, its context dispatcher and the name of its quit
    /// command, kept as a stack: the module added or focused last is on top. The focused module
    /// is the top one until LoseFocus; removing the focused module gives focus back to the one
    /// below it. The module that gets focus hears MODULE_FOCUSED on its dispatcher.
    /// </summary>
    public class ModuleManagerService : IModuleManagerService
    {
        private class Module
        {
            public GameObject root;
            public IEventDispatcher dispatcher;
            public string quitCommand;
        }

        public const string MODULE_FOCUSED = "MODULE_FOCUSED";

        private readonly Dictionary<string, Module> modules = new Dictionary<string, Module>();
        private readonly List<string> stack = new List<string>();
        private string focusName;

        public void Add(string name, GameObject root, IEventDispatcher dispatcher, string quitCommand)
        {
            modules[name] = new Module { root = root, dispatcher = dispatcher, quitCommand = quitCommand };
            Focus(name);
        }

        public void Focus(string name)
        {
            if (name == null || !modules.ContainsKey(name))
            {
                Debug.LogWarning("Cannot focus unknown module: " + name);
                return;
            }
            stack.Remove(name);
            stack.Add(name);
            focusName = name;
            Announce(name);
        }

        /// <summary>
        /// Tells the module, on its own dispatcher, that it is in front now (MODULE_FOCUSED).
        /// </summary>
        private void Announce(string name)
        {
            Module module;
            if (name != null && modules.TryGetValue(name, out module) && module.dispatcher != null)
            {
                module.dispatcher.Dispatch(MODULE_FOCUSED);
            }
        }

        /// <summary>
        /// Destroys the module's root, which ends its context.
        /// </summary>
        public void Remove(string name)
        {
            Module module;
            if (name == null || !modules.TryGetValue(name, out module))
            {
                Debug.LogWarning("Cannot remove unknown module: " + name);
                return;
            }
            modules.Remove(name);
            stack.Remove(name);
            if (focusName == name)
            {
                focusName = stack.Count > 0 ? stack[stack.Count - 1] : null;
                Announce(focusName);
            }
            if (module.root != null)
            {
                Object.Destroy(module.root);
            }
        }

        public bool Contains(string name)
        {
            return name != null && modules.ContainsKey(name);
        }

        public GameObject Get(string name)
        {
            Module module;
            return name != null && modules.TryGetValue(name, out module) ? module.root : null;
        }

        public void LoseFocus()
        {
            focusName = null;
        }

        public GameObject focused
        {
            get { return Get(focusName); }
        }

        public string focusedName
        {
            get { return focusName; }
        }

        public IEventDispatcher focusedDispatcher
        {
            get
            {
                Module module;
                return focusName != null && modules.TryGetValue(focusName, out module) ? module.dispatcher : null;
            }
        }

        /// <summary>
        /// Turns off the UI cameras of every registered module except the focused one, so only
        /// the UI of the module now in front takes input and renders.
        /// </summary>
        public void TurnOffNonMainUICameras()
        {
            foreach (KeyValuePair<string, Module> pair in modules)
            {
                if (pair.Key == focusName || pair.Value.root == null)
                {
                    continue;
                }
                foreach (UICamera uiCamera in pair.Value.root.GetComponentsInChildren<UICamera>(true))
                {
                    uiCamera.enabled = false;
                }
            }
        }

        public void QuitFocusedModule()
        {
            IEventDispatcher moduleDispatcher = focusedDispatcher;
            if (moduleDispatcher == null)
            {
                Debug.LogWarning("No focused module to quit");
                return;
            }
            moduleDispatcher.Dispatch(modules[focusName].quitCommand);
        }
    }
}
