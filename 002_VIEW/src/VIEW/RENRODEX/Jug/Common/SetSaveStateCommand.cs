using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class SetSaveStateCommand : EventCommand
    {
        public IEventDispatcher crossDispatcher { get; set; }

        public override void Execute()
        {
            PersistenceModel.main.setFullStateString(evt.data as string);
            crossDispatcher.Dispatch("MODEL_RESOURCE_CHANGED");
        }
    }
}
