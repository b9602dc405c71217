/*
 * Broadcasts "PLAY_WORD_METER_LIST" on the cross-context dispatcher so listeners in any context
 * receive it; shell arguments are ignored and no data is attached.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class PublishWordMeterListCommand : ShellCommand
    {
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject]
        public IObjectivesModel objectives {get;set;}

        public override void ShellExec(string[] args)
        {
            crossDispatcher.Dispatch("PLAY_WORD_METER_LIST");
        }
    }
}
