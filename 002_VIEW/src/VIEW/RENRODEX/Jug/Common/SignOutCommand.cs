using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// sign_out / COMMAND_SIGN_OUT: forgets the signed-in account (session, user name, partner)
    /// and its external subscription, returns sign-in to asking for credentials, drops the
    /// account's A/B tests, and checks the subscription again.
    /// </summary>
    public class SignOutCommand : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            Globals.Instance.Set(EnterpriseAuthentication.SESSION_TOKEN, string.Empty);
            Globals.Instance.Set(EnterpriseAuthentication.USER_NAME, string.Empty);
            Globals.Instance.Set(EnterpriseAuthentication.PARTNER, string.Empty);
            Globals.Instance.Set(EnterpriseAuthentication.STATE, EnterpriseAuthentication.State.INPUT_CREDS);
            Globals.Instance.Set(EnterpriseAuthentication.UI_STATE, EnterpriseAuthentication.UIState.INPUT_CREDS);
            Globals.Instance.Set("runtime.externalSubscription", false);

            GetPatchesHelper.resetABTests();
            InAppPurchase.main.ResetSubscription();
        }
    }
}
