/*
 * Sets the manager model's account-settings visibility from the event's payload, then dispatches
 * COMMAND_TOGGLE_GAME_MENU with false. The payload must be a boxed bool: another type throws
 * InvalidCastException, and null throws NullReferenceException.
 */
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class JugUIAccountSettingsVisibilityCommand : EventCommand
    {
        [Inject]
        public IManagerModel model { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        public override void Execute()
        {
			Boolean visible = (Boolean)evt.data;
            model.showAccountSettingsMenu = visible;
            dispatcher.Dispatch(JugUIEvent.COMMAND_TOGGLE_GAME_MENU, false);
        }
    }
}
