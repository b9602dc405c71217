/*
 * Describes a script item loaded from JSON: its label, spawn location, spawn animation name,
 * object pack URL, and text and audio fields with IL and L1 suffixes. The scene object and prefab
 * are assigned at runtime rather than read from JSON.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.Jug.Adv
{
    //This is the object that appears in the level
    //The OP inserts these into the advScript where appropriate to trigger behavior
    public class ScriptItemVO : BaseVO
    {
        [JsonProperty(PropertyName = "item_label")]
        public string itemLabel {get; set;}

        [JsonProperty(PropertyName = "spawn_location")]
        public string spawnLocation { get; set; }

        [JsonProperty(PropertyName = "animation_name")]
        public string spawnAnimationName { get; set; }

        [JsonProperty(PropertyName = "pack_url")]
        public string objectPackURL { get; set; }

        public String objectPackFileName
        {
            get
            {
                // Drops the folder and extension, so a URL ending in packs/forest.bundle gives
                // "forest".
                return System.IO.Path.GetFileNameWithoutExtension(objectPackURL);
            }
            // The setter discards its value, so the name always comes from objectPackURL.
            private set {}
        }

        [JsonProperty(PropertyName = "text_IL")]
        public string text_IL { get; set; }

        [JsonProperty(PropertyName = "audio_IL")]
        public string audio_IL { get; set; }

        [JsonProperty(PropertyName = "text_L1")]
        public string text_L1 { get; set; }

        [JsonProperty(PropertyName = "audio_L1")]
        public string audio_L1 { get; set; }

        //Not serialized- assigned on the client side
        public GameObject gameObject {get; set;}
        public GameObject prefab { get; set; }

        /// <summary>
        /// Empty because an item holds no IDs that need resolving after loading.
        /// </summary>
        public override void ResolveData() { }

        public override string ToString()
        {
            return "[ScriptItemVO id=" + id + ", item label = " + itemLabel + "]";
        }
    }
}
