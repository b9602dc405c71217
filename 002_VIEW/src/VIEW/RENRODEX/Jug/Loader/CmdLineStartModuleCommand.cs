/*
 * Re-dispatches the incoming event's data unchanged under COMMAND_START_MODULE, so any handler of
 * that event receives the same payload.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class CmdLineStartModuleCommand : EventCommand {
        public override void Execute () {
            dispatcher.Dispatch("COMMAND_START_MODULE", evt.data);
        }
    }
}
