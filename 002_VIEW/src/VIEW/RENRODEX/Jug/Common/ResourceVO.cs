using System.Collections.Generic;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A resource the player collects or spends (currency, xp, inventory items). Its count is the
    /// persisted global "progress.resources.ID", so console grants and the save state see the same
    /// number; every change of that global, whoever writes it, is announced once as
    /// MODEL_RESOURCE_CHANGED with this VO as data.
    /// </summary>
    public class ResourceVO : BaseVO
    {
        public const string PROGRESSION = "progression";
        public const string HIDDEN = "hidden";

        /// <summary>
        /// Resource ids the views pick by name.
        /// </summary>
        public enum ResourceType
        {
            XP
        }

        public const string MODEL_RESOURCE_CHANGED = "MODEL_RESOURCE_CHANGED";

        public string name { get; set; }
        public string displayType { get; set; }
        public string iconURL { get; set; }
        public bool isInventory { get; set; }

        /// <summary>
        /// What this resource can be bought with; filled from the resource's tags.
        /// </summary>
        public List<PurchasableVO> purchasables { get; set; }

        /// <summary>
        /// The resolved VO that announces each resource's changes: the latest, so a reloaded sheet's
        /// resource takes over from the one it replaces.
        /// </summary>
        private static readonly Dictionary<string, ResourceVO> announcers = new Dictionary<string, ResourceVO>();

        private string persistenceKey
        {
            get { return "progress.resources." + id; }
        }

        public int currentCount
        {
            get
            {
                return Globals.Instance.Get<int>(persistenceKey);
            }
            set
            {
                Globals.Instance.Set(persistenceKey, value);
            }
        }

        public override void ResolveData()
        {
            PersistenceShim.Instance.Persist(persistenceKey, null, false);
            ResourceVO previous;
            if (announcers.TryGetValue(persistenceKey, out previous))
            {
                Globals.Instance.RemoveListener(persistenceKey, (Globals.BlindOnChange)previous.Announce);
            }
            announcers[persistenceKey] = this;
            Globals.Instance.AddListener(persistenceKey, (Globals.BlindOnChange)Announce);
        }

        private void Announce()
        {
            if (crossContextDispatcher != null)
            {
                crossContextDispatcher.Dispatch(MODEL_RESOURCE_CHANGED, this);
            }
        }
    }
}
