/*
 * Opens envModel.updateURL with Application.OpenURL. The URL comes from the injected environment
 * model, and no arguments are read.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class UpdateAppCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ILoaderModel model { get; set; }

        [Inject]
        public EnvModel envModel { get; set; }
        
        public override void Execute()
        {
            Application.OpenURL(envModel.updateURL);
        }
    }
}
