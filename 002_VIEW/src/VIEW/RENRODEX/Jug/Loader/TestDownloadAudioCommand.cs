/*
 * Requests one relative path through the audio download service with NOT_NECESSARY importance and
 * null as the second argument. It needs exactly the command name and a url.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class TestDownloadAudioCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IModuleManagerService moduleManagerService { get; set; }

        [Inject]
        public IAudioDownloadService downloadService { get; set; }

        public override void Execute()
        {
            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // Example: {"cmd","a/b.mp3"} passes "a/b.mp3". One argument or three gets the usage
            // line instead.
            if (args.Length != 2)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0] + " [url]");
                return;
            }

            string url = args[1];
            downloadService.RequestRelativePath(url, null, OperationImportance.NOT_NECESSARY);
        }
    }
}
