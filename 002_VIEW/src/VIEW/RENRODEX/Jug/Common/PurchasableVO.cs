namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Something the player can buy with the in-game currencies. It has a soft price, a resource
    /// expression such as "coins-10", and/or a hard price, a count of the hard currency. The
    /// reward expression (e.g. "hat+1") is what the purchase grants. A purchase is made only when
    /// its price can be paid, and the price is taken before the reward is granted.
    /// </summary>
    public class PurchasableVO : BaseVO
    {
        public string cost { get; set; }
        public int hardCost { get; set; }
        public string reward { get; set; }

        private ResourceVO hard
        {
            get { return ee == null || ee.getResourceModel() == null ? null : ee.getResourceModel().hard; }
        }

        public bool softAvailable
        {
            get
            {
                return ee != null && !string.IsNullOrEmpty(cost) && Run(cost, ExpressionOptions.TEST);
            }
        }

        public bool hardAvailable
        {
            get
            {
                ResourceVO h = hard;
                return hardCost > 0 && h != null && h.currentCount >= hardCost;
            }
        }

        public bool SoftPurchase()
        {
            if (!softAvailable)
            {
                UnityEngine.Debug.LogWarning("Cannot pay the soft price of " + id + ": " + cost);
                return false;
            }

            if (!Run(cost, ExpressionOptions.GRANT_RESOURCES))
            {
                return false;
            }

            return Grant();
        }

        public bool HardPurchase()
        {
            if (!hardAvailable)
            {
                UnityEngine.Debug.LogWarning("Cannot pay the hard price of " + id + ": " + hardCost);
                return false;
            }

            if (!ee.getResourceModel().modifyResource(hard.id, -hardCost))
            {
                return false;
            }

            return Grant();
        }

        /// <summary>
        /// Text the engine cannot parse as an expression counts as failed.
        /// </summary>
        private bool Run(string expression, ExpressionOptions options)
        {
            BaseExpression parsed = ee.parse(expression);
            if (parsed == null)
            {
                UnityEngine.Debug.LogError("Not an expression: " + expression);
                return false;
            }
            ExpressionResult result = parsed.execute(options);
            return result != null && result.boolResult;
        }

        private bool Grant()
        {
            if (string.IsNullOrEmpty(reward))
            {
                return true;
            }

            bool granted = Run(reward, ExpressionOptions.GRANT_RESOURCES);
            if (!granted)
            {
                UnityEngine.Debug.LogError("Error granting the reward of purchase " + id + ": " + reward);
            }
            return granted;
        }
    }
}
