/*
 * Builds a typed settings object from config entries by reflection. The constructor looks up the
 * public instance field named by each entry's id and hands the raw text to TryConvert, which turns
 * it into that field's type. Entries are applied in order, so a duplicate id keeps its last
 * convertible value. An empty or unknown id is skipped silently, while a value that fails to
 * convert is logged and leaves the field unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The adventure's Config sheet as typed values: each field takes the value of the config
    /// entry whose id equals its name (bools read "true"/"false" or "1"/"0", numbers in invariant
    /// culture). A missing entry leaves the field at its default (empty, false or 0).
    /// </summary>
    public class Configs
    {
        // art
        public string level_url;
        public string level_name;
        public string skybox_dynamic_url;
        public string skybox_dynamic_name;
        public string avatar_url;

        // voice and lip-sync
        public string audio_url_prefix;
        public string audio_url_prefix_native;
        public string face_anim_url_prefix;
        public string face_anim_url_prefix_native;

        // avatars and goals
        public float avatar_run_distance;
        public float avatar_run_speed;
        public float goal_engage_distance;
        public float goal_engage_time_limit;
        public float goal_engage_actor_teleport_distance;
        public float goal_reposition_follower_distance;

        // flow
        public bool free_navigation_enabled;
        public bool dev_mode_enabled;
        public bool use_native_goals;
        public bool play_rhythm_first;
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string fields, which stay
        /// null when no entry sets them.
        /// </summary>
        public string questMode = string.Empty;

        // audio
        public float ambient_audio_fade_time;
        public float ducked_ambient_volume;
        public float loading_ambient_volume;

        // vocabulary labels
        public float vocab_label_max_distance;
        public float vocab_label_inside_object_distance;

        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public Configs()
        {
        }

        public Configs(IEnumerable<ConfigDataVO> entries)
        {
            // A null sequence gives the same result as the parameterless constructor.
            if (entries == null)
            {
                return;
            }

            foreach (ConfigDataVO entry in entries)
            {
                if (entry == null || string.IsNullOrEmpty(entry.id))
                {
                    continue;
                }

                // The lookup is exact and case-sensitive, so an id such as "Level_URL" matches no
                // field and is skipped.
                FieldInfo field = typeof(Configs).GetField(entry.id, BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                {
                    continue;
                }

                object value;
                if (TryConvert(entry.value, field.FieldType, out value))
                {
                    field.SetValue(this, value);
                }
                else
                {
                    Debug.LogError("Config " + entry.id + " has a value that is not a " + field.FieldType.Name + ": " + entry.value);
                }
            }
        }

        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            // Strings are taken untrimmed and null becomes empty, so a string field that an entry
            // sets is never null.
            if (type == typeof(string))
            {
                value = text ?? string.Empty;
                return true;
            }

            string t = (text ?? string.Empty).Trim();
            // Accepts "1" or "true" in any case, and "0", blank or "false" in any case. Anything
            // else, such as "yes", fails and is logged by the caller.
            if (type == typeof(bool))
            {
                if (t == "1" || t.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    value = true;
                    return true;
                }
                if (t == "0" || t == string.Empty || t.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    value = false;
                    return true;
                }
                return false;
            }

            if (type == typeof(float))
            {
                float f;
                // Parsing uses the invariant culture, so "0.5" reads as one half on any device
                // locale. "0,5" fails, because NumberStyles.Float does not allow group separators.
                if (float.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    value = f;
                    return true;
                }
                return false;
            }

            // A field of any type besides string, bool or float cannot be set from an entry.
            return false;
        }
    }
}
