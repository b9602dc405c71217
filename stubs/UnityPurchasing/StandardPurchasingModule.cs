// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain version with no store behind it.
namespace UnityEngine.Purchasing
{
    public enum AppStore
    {
        NotSpecified,
        XiaomiMiPay
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }

        /// <summary>
        /// No store is installed on this machine.
        /// </summary>
        public AppStore appStore
        {
            get { return AppStore.NotSpecified; }
        }
    }
}
