using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A resource that refills by itself over time, like energy: one unit comes back every
    /// rechargeSeconds until max is reached. The count is the resource's own count in the
    /// resource model; the time of the last refill is kept in "progress.recharge.ID".
    /// </summary>
    public class RecharginResource
    {
        private IResourceModel model;

        public RecharginResource(IResourceModel model, string resourceID)
        {
            this.model = model;
            this.resourceID = resourceID;
            PersistenceShim.Instance.Persist(timeKey, null, false);
        }

        public string resourceID { get; private set; }
        public int max { get; set; }
        public int rechargeSeconds { get; set; }

        private string timeKey
        {
            get { return "progress.recharge." + resourceID; }
        }

        /// <summary>
        /// Adds the units earned since the last refill, up to max.
        /// </summary>
        private void Recharge()
        {
            if (rechargeSeconds <= 0 || model.getResourceByID(resourceID) == null)
            {
                return;
            }

            long now = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
            long last = Globals.Instance.Get<long>(timeKey);
            int current = model.getResourceValue(resourceID);
            if (last == 0 || current >= max)
            {
                Globals.Instance.Set(timeKey, now);
                return;
            }

            long earned = (now - last) / rechargeSeconds;
            if (earned > 0)
            {
                int add = (int)Math.Min(earned, max - current);
                model.modifyResource(resourceID, add);
                Globals.Instance.Set(timeKey, add + current >= max ? now : last + earned * rechargeSeconds);
            }
        }

        /// <summary>
        /// Spends cost units; false, and nothing spent, when there are not enough. A cost of
        /// zero always succeeds.
        /// </summary>
        public bool use(int cost)
        {
            if (cost <= 0)
            {
                return true;
            }
            Recharge();
            return model.modifyResource(resourceID, -cost);
        }

        public void award(int count)
        {
            Recharge();
            model.modifyResource(resourceID, count);
        }
    }
}
