/*
 * Writes the full persistence state string from PersistenceModel.main to the Unity log and changes
 * nothing.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Common
{
    public class GetSaveStateCommand : EventCommand
    {
        public IEventDispatcher crossDispatcher { get; set; }

        public override void Execute()
        {
            Debug.Log(PersistenceModel.main.getFullStateString());
        }
    }
}
