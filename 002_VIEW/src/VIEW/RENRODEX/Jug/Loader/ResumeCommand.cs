using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class ResumeCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ILoaderModel model { get; set; }

        [Inject]
        public IManifestService manifestService { get; set; }

        /// <summary>
        /// On resume, retries the manifest only after a failed connection, then pulls remote
        /// progress.
        /// </summary>
        public override void Execute()
        {
            // Reconnect to the manifest interface if there's a problem
            // with having done it the first time.
            if(!manifestService.Ready && manifestService.ConnectionFailure)
            {
                manifestService.Retry();
            }

            PersistenceModel.main.RemotePull();
        }
    }
}
