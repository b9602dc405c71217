/*
 * Starts the Autobot module through COMMAND_START_MODULE, then focuses again the module that was
 * focused before.
 */
using strange.extensions.command.impl;
using strange.extensions.injector;
using strange.extensions.command.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.QAUI
{
    public class QAUIStartAutoBotCommand : EventCommand 
    {
        [Inject] public IModuleManagerService moduleManagerService {get; set;}

        public override void Execute()
        {
            string mainModule = moduleManagerService.focusedName;
            // The argument array repeats the event name before the module name.
            dispatcher.Dispatch("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "Autobot"});
            moduleManagerService.Focus(mainModule);
        }
    }
}
