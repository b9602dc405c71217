/*
 * Holds the resource tables: resources and progressions in lists searched by id, and purchasables
 * and hard currency packs in dictionaries keyed by id. Counts are read and written through each
 * ResourceVO, and modifyResource is the one method here that changes them, refusing any result
 * below zero. Load rebuilds every table from the sheet in a fixed order: purchasables and packs
 * first, then resources with the energy settings, then progressions, which look their resources
 * up, and last the tag dispatches. The RecharginResource for energy is given this model and calls
 * back into modifyResource and getResourceValue.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The player's resources and what can be bought with them: resources, level progressions,
    /// purchasables, hard currency packs, the hard currency itself and the recharging energy.
    /// Loaded from the launch sheet by the process data service; each resource's tags are then
    /// handed to COMMAND_TAGS, which marks the hard currency, inventory items and what each
    /// resource can be bought with.
    /// </summary>
    public class ResourceModel : BaseModel, IResourceModel
    {
        /// <summary>
        /// Id of the resource whose sheet row also carries the energy max and recharge time.
        /// </summary>
        public const string ENERGY = "energy";

        /// <summary>
        /// Keyed by purchasable id; in Load, a later row with the same id replaces the earlier one.
        /// </summary>
        private Dictionary<string, PurchasableVO> _purchasables = new Dictionary<string, PurchasableVO>();
        private Dictionary<string, HardPriceVO> _hardPrices = new Dictionary<string, HardPriceVO>();

        public ResourceModel()
        {
            resources = new List<ResourceVO>();
            progressions = new List<ProgressionVO>();
            // Energy exists from construction, but its max and rechargeSeconds stay 0 until Load
            // reads the energy row, and with rechargeSeconds 0 it does not recharge.
            Energy = new RecharginResource(this, ENERGY);
        }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public List<ResourceVO> resources { get; set; }
        public List<ProgressionVO> progressions { get; set; }

        public Dictionary<string, PurchasableVO> purchasables
        {
            get { return _purchasables; }
        }

        public Dictionary<string, HardPriceVO> hardPrices
        {
            get { return _hardPrices; }
        }

        public ResourceVO hard { get; set; }
        public RecharginResource Energy { get; set; }

        public ProgressionVO getProgressionByID(string id)
        {
            return progressions.Find(p => p.id == id);
        }

        public ResourceVO getResourceByID(string id)
        {
            // List.Find returns the first match, so with duplicate ids the earlier resource wins,
            // and it returns null when none matches; modifyResource, getResourceValue and
            // getVOByID all rely on this lookup.
            return resources.Find(r => r.id == id);
        }

        /// <summary>
        /// Adds a resource that does not exist yet; false when the id is taken.
        /// </summary>
        public bool createResource(ResourceVO vo)
        {
            if (vo == null || string.IsNullOrEmpty(vo.id) || getResourceByID(vo.id) != null)
            {
                return false;
            }
            resources.Add(vo);
            // The resource is resolved here, as ResolveAllData does for loaded VOs, because an
            // earlier ResolveAllData pass does not cover a resource added later.
            ResolveSingle(vo);
            return true;
        }

        /// <summary>
        /// Changes a resource's count by delta. Refused (false, nothing changed) for an unknown
        /// resource or when the count would drop below zero; testOnly only checks.
        /// </summary>
        public bool modifyResource(string resourceID, int delta, bool testOnly = false)
        {
            ResourceVO vo = getResourceByID(resourceID);
            if (vo == null)
            {
                return false;
            }
            // For example, a count of 5 with delta -7 gives -2, so the call returns false and the
            // count stays 5; delta -5 gives 0, which is allowed.
            int next = vo.currentCount + delta;
            if (next < 0)
            {
                return false;
            }
            // With testOnly, the call still reports whether the change would be allowed; a zero
            // delta skips the write.
            if (!testOnly && delta != 0)
            {
                vo.currentCount = next;
            }
            return true;
        }

        public int getResourceValue(string resourceID)
        {
            ResourceVO vo = getResourceByID(resourceID);
            // An unknown id reads as 0, the same as an empty resource; use getResourceByID to tell
            // the two apart.
            return vo == null ? 0 : vo.currentCount;
        }

        public override IBaseVO getVOByID(string tableID, string tableName)
        {
            base.getVOByID(tableID, tableName);
            if (string.IsNullOrEmpty(tableID) || string.IsNullOrEmpty(tableName))
            {
                return null;
            }
            // Table names match case-insensitively in singular or plural form, e.g. ("coins",
            // "Resources") looks up resource coins; any other table name gives null.
            switch (tableName.ToLower())
            {
                case "resource":
                case "resources":
                    return getResourceByID(tableID);
                case "progression":
                case "progressions":
                    return getProgressionByID(tableID);
                case "purchasable":
                case "purchasables":
                    return _purchasables.ContainsKey(tableID) ? _purchasables[tableID] : null;
                case "hard_price":
                case "hard_prices":
                    return _hardPrices.ContainsKey(tableID) ? _hardPrices[tableID] : null;
            }
            return null;
        }

        public override void ResolveAllData()
        {
            foreach (PurchasableVO vo in _purchasables.Values)
            {
                ResolveSingle(vo);
            }
            foreach (HardPriceVO vo in _hardPrices.Values)
            {
                ResolveSingle(vo);
            }
            foreach (ResourceVO vo in resources)
            {
                ResolveSingle(vo);
            }
            foreach (ProgressionVO vo in progressions)
            {
                ResolveSingle(vo);
            }
        }

        /// <summary>
        /// Replaces the model's contents with the sheet's resource tables, then hands each
        /// resource's tags to COMMAND_TAGS.
        /// </summary>
        public void Load(LaunchSpreadsheetJSON data)
        {
            // Everything is reset first, so a reload keeps nothing from the previous sheet; Energy
            // is rebuilt, and hard is cleared for the tags to set again.
            _purchasables.Clear();
            _hardPrices.Clear();
            resources = new List<ResourceVO>();
            progressions = new List<ProgressionVO>();
            hard = null;
            Energy = new RecharginResource(this, ENERGY);

            if (data.purchasables != null)
            {
                foreach (LaunchSpreadsheetJSON.PurchasableRow row in data.purchasables)
                {
                    _purchasables[row.id] = new PurchasableVO() { id = row.id, cost = row.cost, hardCost = row.hard_cost, reward = row.reward };
                }
            }

            if (data.hard_prices != null)
            {
                foreach (LaunchSpreadsheetJSON.HardPriceRow row in data.hard_prices)
                {
                    _hardPrices[row.id] = new HardPriceVO() { id = row.id, hardCount = row.hard_count, reward = row.reward, symbol = row.symbol, price = row.price, description = row.description, iconURL = row.icon_url };
                }
            }

            List<ResourceTagsCommand.ResourceTagSet> tagSets = new List<ResourceTagsCommand.ResourceTagSet>();
            if (data.resources != null)
            {
                foreach (LaunchSpreadsheetJSON.ResourceRow row in data.resources)
                {
                    ResourceVO vo = new ResourceVO() { id = row.id, name = row.name, displayType = row.display_type, iconURL = row.icon_url, purchasables = new List<PurchasableVO>() };
                    resources.Add(vo);
                    if (row.id == ENERGY)
                    {
                        Energy.max = row.max;
                        Energy.rechargeSeconds = row.recharge_seconds;
                    }
                    tagSets.Add(new ResourceTagsCommand.ResourceTagSet() { tags = row.tags, vo = vo });
                }
            }

            if (data.progressions != null)
            {
                foreach (LaunchSpreadsheetJSON.ProgressionRow row in data.progressions)
                {
                    // Resources are already in the list, so these lookups see this sheet's rows;
                    // an id that is not a resource leaves the source or target null.
                    progressions.Add(new ProgressionVO() { id = row.id, sourceResource = getResourceByID(row.source_resource), sourceThreshold = row.source_threshold, targetResource = getResourceByID(row.target_resource) });
                }
            }

            // Tags are dispatched only after every table is built, so the commands can look up any
            // resource or purchasable; empty tags or a missing dispatcher skip the dispatch.
            foreach (ResourceTagsCommand.ResourceTagSet tagSet in tagSets)
            {
                if (!string.IsNullOrEmpty(tagSet.tags) && dispatcher != null)
                {
                    dispatcher.Dispatch("COMMAND_TAGS", tagSet);
                }
            }
        }
    }
}
