/*
 * Maps one activity entry, deserialized with Newtonsoft.Json, onto typed settings: music and beat
 * files, display and background options, volley generation, scoring and damage rules, powerup
 * supplies, and which HUD parts show. RhythmSpreadsheetJSON is the root object holding the list of
 * entries. Property names match the JSON keys. A key absent from the data leaves its member at the
 * type default: 0, false or null.
 */
using Newtonsoft.Json;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmActivitiesJSON
	{
        // rhythm settings ----------------------------
        public string id { get; set; }
        /// <summary>
        /// The JSON key contains '@', which a C# identifier cannot, so the attribute maps it
        /// explicitly.
        /// </summary>
        [JsonProperty(PropertyName = "ids@vocab")]
        public string ids_at_vocab { get; set; }
        public bool reverse { get; set; }
        public bool text { get; set; }
        public bool image { get; set; }
	    public string song { get; set; }
        public string beats { get; set; }
	    public float pitch { get; set; }
	    public float lip_sync { get; set; }
        /// <summary>
        /// ColorConverter turns the JSON value into a UnityEngine.Color.
        /// </summary>
        [JsonConverter(typeof(ColorConverter))]
        public Color background_color { get; set; }
        public string background_image { get; set; }
        public string background_scene { get; set; }
        [JsonConverter(typeof(ColorConverter))]
        public Color background_image_tint = new Color(1,1,1,1);
        public bool tutorial { get; set; }
        public bool force_tutorial { get; set; }

        /* Score points for correct answer. This should be whole numbers. */
        public int star_points_1 { get; set; }
        public int star_points_2 { get; set; }
        public int star_points_3 { get; set; }
        public int star_points_4 { get; set; }
        public int star_points_5 { get; set; }

		public bool extend_final_volley { get; set; }
		public bool round_robin_subjects { get; set; }
		public string seed { get; set; }

	    public int vocab_volley_count { get; set; }
		public float vocab_subject_percent { get; set; } // 0 to 1
		public int vocab_training_count { get; set; }

	    public float stream_visible_window { get; set; }
	    public float hit_window { get; set; }
	    public float max_music_volume { get; set; }
		public float ducked_music_volume { get; set; } // 0 to 1

		// rules----------------------------
	    public int max_points_correct { get; set; }
	    public int min_points_correct { get; set; }
        public int max_health { get; set; }
	    public int health_per_correct { get; set; }
	    public int multipler_upgrade_count { get; set; }
	    public int max_multiplier { get; set; }
	    public int min_multiplier { get; set; }
        public int damage_per_skip { get; set; }
        public int damage_per_miss { get; set; }
        public int damage_per_wrong { get; set; }
        public int multiplier_loss_skip { get; set; }
        public int multiplier_loss_miss { get; set; }
        public int multiplier_loss_wrong { get; set; }

        public bool enable_powerups { get; set; }
	    public int swap_powerup_supply { get; set; }
	    public int shield_powerup_supply { get; set; }
	    public int swap_powerup_length { get; set; }
	    public float shield_powerup_length { get; set; }

		// interface ----------------------------
        public bool show_health_bar { get; set; }
        public bool show_multplier { get; set; }
        public bool show_score { get; set; }
        public bool show_subject { get; set; }
	}

	public class RhythmSpreadsheetJSON
	{
	    /// <summary>
	    /// Root of the document; each element holds one activity's settings.
	    /// </summary>
	    public System.Collections.Generic.List<RhythmActivitiesJSON> rhythm_activities;
	}
}
