/*
 * Console command that sets the dictionary menu's visibility from a bool argument, or toggles it
 * when that fails.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class ShowDictionaryCommand : ShellCommand
    {

        private class MyArgs
        {
            [ShellArg(1)]
            public bool show;
        }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject]
        public IManagerModel model { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            try
            {
                MyArgs myArgs = ArgParse<MyArgs>(args);
                Debug.LogWarning("Show: " + myArgs.show);
                model.showDictionaryMenu = myArgs.show;
            }
            catch
            {
                // Any exception in the block above, such as a failed parse, flips the current
                // visibility instead of setting it.
                model.showDictionaryMenu = !model.showDictionaryMenu;
            }
        }
    }
}
