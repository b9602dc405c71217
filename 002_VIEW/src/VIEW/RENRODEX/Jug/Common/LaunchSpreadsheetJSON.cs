using System.Collections.Generic;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The launch sheet as JSON: one list of rows per table, each row keyed by its "id" (the same
    /// text Globals loads under "sheet"). Tables the sheet leaves out stay null.
    /// </summary>
    public class LaunchSpreadsheetJSON
    {
        public LaunchSpreadsheetJSON() { }

        public List<ActivitiesJSON> activities { get; set; }
        public List<ObjectiveRow> objectives { get; set; }
        public List<SkillLevelRow> skill_level { get; set; }
        public List<VocabRow> vocab { get; set; }
        public List<LanguageRow> languages { get; set; }
        public List<WordMeterRow> word_meter { get; set; }
        public List<ResourceRow> resources { get; set; }
        public List<ProgressionRow> progressions { get; set; }
        public List<PurchasableRow> purchasables { get; set; }
        public List<HardPriceRow> hard_prices { get; set; }
        public List<ConfigRow> config { get; set; }

        /// <summary>
        /// A config value, read through IConfigDataService by its id.
        /// </summary>
        public class ConfigRow
        {
            public string id { get; set; }
            public string value { get; set; }
        }

        public class ObjectiveRow
        {
            public string id { get; set; }
            [JsonProperty(PropertyName = "@activities")]
            public List<string> activities { get; set; }
        }

        public class SkillLevelRow
        {
            public string id { get; set; }
            /// <summary>
            /// "|"-separated objective ids, in play order.
            /// </summary>
            public string objectives { get; set; }
            public string root_adventure { get; set; }
        }

        public class VocabRow
        {
            public string id { get; set; }
            public string pack_url { get; set; }
            public string image_url { get; set; }
        }

        public class LanguageRow
        {
            public string id { get; set; }
        }

        /// <summary>
        /// A root word and the "|"-separated forms of it that count toward the word meter.
        /// </summary>
        public class WordMeterRow
        {
            public string id { get; set; }
            public string words { get; set; }
        }

        public class ResourceRow
        {
            public string id { get; set; }
            public string name { get; set; }
            public string display_type { get; set; }
            public string icon_url { get; set; }
            /// <summary>
            /// e.g. "hard() inventory() purchasable(gem_pack|coin_pack)"; see ResourceTagsCommand.
            /// </summary>
            public string tags { get; set; }
            public int max { get; set; }
            public int recharge_seconds { get; set; }
        }

        public class ProgressionRow
        {
            public string id { get; set; }
            public string source_resource { get; set; }
            public int source_threshold { get; set; }
            public string target_resource { get; set; }
        }

        public class PurchasableRow
        {
            public string id { get; set; }
            public string cost { get; set; }
            public int hard_cost { get; set; }
            public string reward { get; set; }
        }

        public class HardPriceRow
        {
            public string id { get; set; }
            public int hard_count { get; set; }
            public string reward { get; set; }
            public string symbol { get; set; }
            public string price { get; set; }
            public string description { get; set; }
            public string icon_url { get; set; }
        }
    }
}
