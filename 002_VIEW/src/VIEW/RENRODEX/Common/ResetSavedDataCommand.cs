/*
 * Resets saved data through the shared PersistenceModel.main instance and ignores any event data.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common {
    public class ResetSavedDataCommand : strange.extensions.command.impl.EventCommand {
        public override void Execute() {
            PersistenceModel.main.reset();
        }
    }
}
