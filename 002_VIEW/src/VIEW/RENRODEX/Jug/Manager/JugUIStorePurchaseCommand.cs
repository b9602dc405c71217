using UnityEngine;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager {
    public class JugUIStorePurchaseCommand : ShellCommand
    {
        public IAnalyticsService analytics { get; set; }

        public override void ShellExec(string[] args)
        {
            // The property carries no Inject attribute, so it may be null and is checked first.
            if (analytics != null)
            {
                analytics.LogScreen("OS_purchase");
            }
        }
    }
}
