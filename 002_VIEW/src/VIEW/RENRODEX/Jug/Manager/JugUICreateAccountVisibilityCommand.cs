/*
 * Sets the manager model's create-account menu visibility from the event's payload, which must be
 * a boxed bool. Unlike the account-settings command, it dispatches nothing afterward.
 */
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class JugUICreateAccountVisibilityCommand : EventCommand
    {
        [Inject]
        public IManagerModel model { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        public override void Execute()
        {
			Boolean visible = (Boolean)evt.data;
            model.showCreateAccountMenu = visible;
        }
    }
}
