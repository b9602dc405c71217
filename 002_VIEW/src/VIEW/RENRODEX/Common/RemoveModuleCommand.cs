/*
 * Console-style command that removes a module by name. The event data must be a string array
 * holding the command name followed by exactly one module name; otherwise it logs an error.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common {
    public class RemoveModuleCommand : strange.extensions.command.impl.EventCommand {
         [Inject]
        public IModuleManagerService moduleManagerService { get; set; }

         public override void Execute() {
             string[] args = evt.data as string[];
             if(args == null || args.Length == 0) {
                 Debug.LogError("Must provide args to " + typeof(RemoveModuleCommand));
                 return;
             }

             // args[0] is the command name, so two entries mean exactly one module argument.
             if(args.Length != 2) {
                 Debug.LogError("Incorrect number of args\nUsage: " + args[0] + " [module]");
                 return;
             }

             string module = args[1];
             moduleManagerService.Remove(module);
         }
    }
}
