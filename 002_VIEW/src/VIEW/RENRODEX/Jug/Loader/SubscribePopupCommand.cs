/*
 * Stores the purchase intent from the args, then takes one of three paths. On iPhone, or in the
 * Windows editor without an external subscription, it shows a waiting popup and restores
 * purchases, then either shows the subscribe popup or performs the intent. If an external
 * subscription is required and unauthorized, it checks the enterprise subscription. Otherwise it
 * shows the subscribe popup.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class SubscribePopupCommand : ShellCommand
    {
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        public override void ShellExec(string[] args)
        {
            if (args.Length > 1)
            {
                // Args after the command name are joined with spaces. {"cmd","unlock","pack"}
                // gives "unlock pack", and with no extra args the intent is empty.
                Globals.Instance.Set("runtime.purchasing.intent", string.Join(" ", args, 1, args.Length - 1));
            }
            else
            {
                Globals.Instance.Set("runtime.purchasing.intent", string.Empty);
            }

            // Retained before branching. The enterprise branch releases at once, the restore path
            // releases in OnPurchaseRestore, and the popup releases on close.
            Retain();

            if (Application.platform == RuntimePlatform.IPhonePlayer || (Application.platform == RuntimePlatform.WindowsEditor && !Globals.Instance.Get<bool>("env.externalSubscriptionRequired")))
            {
                // useRestoreState stays true until OnPurchaseRestore resets it.
                Globals.Instance.Set("runtime.purchasing.useRestoreState", true);
                Shell bkShell = new Shell();
                bkShell.GoodDispatcher.AddListener<Shell>("FINISHED", OnPurchaseRestore);
                bkShell.Queue("show_popup WaitingForPurchase");
                try
                {
                    InAppPurchase.main.Restore();
                }
                catch (Exception e)
                {
                    Exception ex = new Exception("Caught. Issue with InAppPurchase restore in dev.", e);
                    Debug.LogException(ex);
                    // On a restore exception, FINISHED is dispatched here so the follow-up in
                    // OnPurchaseRestore still runs.
                    bkShell.GoodDispatcher.Dispatch("FINISHED");
                }
            }
            else if (Globals.Instance.Get<bool>("env.externalSubscriptionRequired") && !EnterpriseAuthentication.Authorized)
            {
                EnterpriseSubscribe.Instance.CheckSubscription();
                Release();
            }
            else
            {
                ShowSubscribe();
            }
        }

        /// <summary>
        /// Unhooks itself and clears useRestoreState. If the subscription still blocks, the
        /// subscribe popup keeps the command retained; otherwise the intent is performed and the
        /// command released.
        /// </summary>
        private void OnPurchaseRestore(Shell shell)
        {
            shell.GoodDispatcher.RemoveListener<Shell>("FINISHED", OnPurchaseRestore);
            Globals.Instance.Set("runtime.purchasing.useRestoreState", false);
            if (InAppPurchase.main.BlockOnSubscription())
            {
                ShowSubscribe();
            }
            else
            {
                InAppPurchase.main.PerformUserIntent();
                Release();
            }
        }

        private void ShowSubscribe()
        {
            string subscribeMenu = Globals.Instance.Get<string>("sheet.config.subscription_popup_name.value");
            // An empty or missing sheet value falls back to "SubscribeCTA".
            if (string.IsNullOrEmpty(subscribeMenu))
            {
                subscribeMenu = "SubscribeCTA";
            }
            popupFactoryService.RegisterResource(subscribeMenu);
            GameObject popup = popupFactoryService.createAndAddPopup(subscribeMenu);

            try
            {
                BaseMenuView menuView = popup.GetComponent<BaseMenuView>() as BaseMenuView;
                menuView.AddCloseCallback(Release);
            }
            catch
            {
            }
        }
    }
}
