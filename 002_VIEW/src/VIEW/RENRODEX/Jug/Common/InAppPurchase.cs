using System.Collections.Generic;
using UnityEngine.Purchasing;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The subscription check. The player is subscribed ("hasSubscription") only when the
    /// external (enterprise) subscription is authorised ("runtime.externalSubscription") or the
    /// app store holds a subscription receipt; on a machine with no app store there are no
    /// receipts. Restoring purchases asks the store again and reports its progress in
    /// "runtime.purchasing.restoreState". What the player meant to do before being asked to
    /// subscribe ("runtime.purchasing.intent") is carried out once nothing blocks it.
    /// </summary>
    public class InAppPurchase
    {
        public enum RestoreState
        {
            NONE,
            RESTORING,
            COMPLETE,
            FAILED
        }

        private const string HAS_SUBSCRIPTION = "hasSubscription";
        private const string RESTORE_STATE = "runtime.purchasing.restoreState";
        private const string INTENT = "runtime.purchasing.intent";
        private const string SUBSCRIPTION_GROUP = "runtime.purchasing.subscription_group";
        private const string SUBSCRIPTION_DISCOUNTS = "runtime.purchasing.subscription_discounts";

        private static InAppPurchase instance;

        public static InAppPurchase main
        {
            get
            {
                if (instance == null)
                {
                    instance = new InAppPurchase();
                }
                return instance;
            }
        }

        private InAppPurchase()
        {
            if (Globals.Instance.Get(SUBSCRIPTION_GROUP) == null)
            {
                Globals.Instance.Set(SUBSCRIPTION_GROUP, new Dictionary<string, Dictionary<string, object>>());
            }
            if (Globals.Instance.Get(SUBSCRIPTION_DISCOUNTS) == null)
            {
                Globals.Instance.Set(SUBSCRIPTION_DISCOUNTS, new Dictionary<string, string>());
            }
            ResetSubscription();
        }

        /// <summary>
        /// The subscription groups on offer: group key to its fields ("id" of the store product,
        /// optionally "discount").
        /// </summary>
        public static Dictionary<string, Dictionary<string, object>> GetSubscriptionGroupIds()
        {
            // main makes sure the group table exists.
            InAppPurchase purchasing = main;
            return Globals.Instance.Get<Dictionary<string, Dictionary<string, object>>>(SUBSCRIPTION_GROUP);
        }

        /// <summary>
        /// Whether the app store holds a receipt for one of the subscription products, as the
        /// store publishes them ("iap.subscription.ID.has_receipt"). No store on this machine
        /// means no receipts.
        /// </summary>
        private bool StoreHasSubscription()
        {
            if (StandardPurchasingModule.Instance().appStore == AppStore.NotSpecified)
            {
                return false;
            }
            foreach (Dictionary<string, object> group in GetSubscriptionGroupIds().Values)
            {
                object id;
                if (group.TryGetValue("id", out id) && Globals.Instance.Get<bool>("iap.subscription." + id + ".has_receipt"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works the subscription out again from the external subscription and the store.
        /// </summary>
        public void ResetSubscription()
        {
            bool subscribed = Globals.Instance.Get<bool>("runtime.externalSubscription") || StoreHasSubscription();
            Globals.Instance.Set(HAS_SUBSCRIPTION, subscribed);
        }

        /// <summary>
        /// Asks the store for the player's earlier purchases, then checks the subscription.
        /// </summary>
        public void Restore()
        {
            Globals.Instance.Set(RESTORE_STATE, RestoreState.RESTORING);
            ResetSubscription();
            Globals.Instance.Set(RESTORE_STATE, StandardPurchasingModule.Instance().appStore == AppStore.NotSpecified ? RestoreState.FAILED : RestoreState.COMPLETE);
        }

        /// <summary>
        /// True while the player has no subscription, so subscribing must come first.
        /// </summary>
        public bool BlockOnSubscription()
        {
            ResetSubscription();
            return !Globals.Instance.Get<bool>(HAS_SUBSCRIPTION);
        }

        /// <summary>
        /// Runs the console line the player wanted before the subscription check, once, unless
        /// the check still blocks it.
        /// </summary>
        public void PerformUserIntent()
        {
            string intent = Globals.Instance.Get<string>(INTENT);
            if (string.IsNullOrEmpty(intent) || BlockOnSubscription())
            {
                return;
            }
            Globals.Instance.Set(INTENT, string.Empty);
            ShellExecuter.Instance.Execute(intent, null);
        }
    }
}
