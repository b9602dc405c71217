using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// subscribe_external: sends the player to the external subscription page; the subscription
    /// is checked again when the app comes back (EnterpriseSubscribe.ExternalPurchase).
    /// </summary>
    public class SubscribeExternal : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            EnterpriseSubscribe.Instance.ExternalPurchase();
        }
    }
}
