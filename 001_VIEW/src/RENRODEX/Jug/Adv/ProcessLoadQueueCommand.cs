using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Takes one entry off the model's load queue and dispatches the loader for it. When the queue
    /// is empty, the level change is announced and audio and face animation precaching start.
    /// </summary>
    public class ProcessLoadQueueCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IEventTimerService eventTimerService { get; set; }
        [Inject]
        public ILoadingService loadingService { get; set; }

        private LoadVO loadVO;

        public ProcessLoadQueueCommand() : base() { }

        public override void Execute()
        {
            // If there are no items in the queue, we're done
            if (model.loadQueue.Count == 0)
            {
                dispatcher.Dispatch(AdvEvents.MODEL_LEVEL_CHANGE);
                dispatcher.Dispatch(AdvEvents.COMMAND_PRECACHE_AUDIO);
                dispatcher.Dispatch(AdvEvents.COMMAND_PRECACHE_FACE_ANIMS);
                return;
            }

            // Grab the first event in the queue
            loadVO = model.loadQueue.Dequeue();

            switch (loadVO.resource)
            {
                case LoadResource.LEVEL_FIRST:
                case LoadResource.LEVEL_ADD:
                    {
                        dispatcher.Dispatch(AdvEvents.COMMAND_LOAD_LEVEL_BUNDLE, loadVO);
                        break;
                    }
                case LoadResource.AVATAR:
                    {
                        dispatcher.Dispatch(AdvEvents.COMMAND_LOAD_AVATARS, loadVO);
                        // The avatar load does not chain to the next entry itself, so the next
                        // entry is requested here right away.
                        dispatcher.Dispatch(AdvEvents.COMMAND_LOAD_NEXT);
                        break;
                    }
                case LoadResource.AVATAR_LOCAL:
                    {
                        dispatcher.Dispatch(AdvEvents.COMMAND_LOAD_LOCAL_AVATAR_BUNDLE, loadVO);
                        break;
                    }

                case LoadResource.AUDIO:
                    {
                        // Note that the event resolves itself
                        dispatcher.Dispatch(AdvEvents.COMMAND_LOAD_AUDIO, loadVO);
                        break;
                    }
                // Unknown resource types are skipped. The next entry is requested through a
                // zero-delay timer, not directly, so this Execute returns first.
                default:
                    {
                        Debug.LogError("Unhandled load event type; " + loadVO.resource);

                        // Note: if we don't retain we crash mysteriously. Unclear why.
                        Retain(); // Enforce command stickiness so that the Release call below doesn't null out things before we handle the event.
                        eventTimerService.RunOnce(new EventDelegate.Callback(ProceedToNextElement), 0);
                        break;
                    }
            }
        }

        private void ProceedToNextElement()
        {
            Release(); // Don't hold on to this command.
            // This frees one loading token before moving on.
            loadingService.FreeToken(1);
            dispatcher.Dispatch(AdvEvents.COMMAND_LOAD_NEXT);
        }
    }
}
