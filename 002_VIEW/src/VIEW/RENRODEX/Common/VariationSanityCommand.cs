/*
 * Debug command that logs, as one message, the patches the variation service returns for the
 * p_test key. The message starts with a "Patch list:" header and puts one patch on each line.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common {
    public class VariationSanityCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IVariationService variationService { get; set; }
        public override void Execute() {
            List<string> patches = variationService.getPatches("p_test");
            string str = "Patch list:";
            for(int i=0; i<patches.Count; i++){
                str += "\n" + patches[i];
            }
            Debug.Log(str);
        }
    }
}
