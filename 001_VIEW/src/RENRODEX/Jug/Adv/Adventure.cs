/*
 * Declares string path constants for adventure data. Three prefixes, sheet, runtime and progress,
 * sort the paths into groups. Each Activities key is one prefix followed by a field name, written
 * out in full as a literal.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class Adventure
    {
        /// <summary>
        /// Each prefix ends with a dot so a field name can follow directly, as "this.sheet." plus
        /// "name".
        /// </summary>
        public const string sheet = "this.sheet.";
        public const string runtime = "this.runtime.";
        public const string progress = "this.progress.";

        public class Activities
        {
            public const string id = "this.sheet.id";
            public const string icon = "this.sheet.icon";
            public const string background_color = "this.sheet.background_color";
            public const string icon_preview = "this.sheet.icon_preview";

            public const string bw_icon = "this.sheet.bw_icon";
            public const string bw_icon_preview = "this.sheet.bw_icon_preview";

            public const string loading_image = "this.sheet.loading_image";
            public const string loading_preview = "this.sheet.loading_preview";
            public const string loading_hint = "this.sheet.loading_hint";

            public const string name = "this.sheet.name";
            public const string description = "this.sheet.description";
            public const string module = "this.sheet.module";
            public const string unlock_requirements = "this.sheet.unlock_requirements";
            public const string first_time_reward = "this.sheet.first_time_reward";
            public const string subsequent_reward = "this.sheet.subsequent_reward";
            public const string show_completion_popup = "this.sheet.show_completion_popup";
            public const string grammar_concept = "this.sheet.grammar_concept";

            public const string words_learned = "this.sheet.words_learned";
            public const string unique_word_count = "this.sheet.unique_word_count";

            public const string speed_mod = "this.sheet.speed_mod";
            public const string accuracy_mod = "this.sheet.accuracy_mod";

            public const string speed_mod_gate = "this.sheet.speed_mod_gate";
            public const string accuracy_mod_gate = "this.sheet.accuracy_mod_gate";
            public const string dual_mod_gate = "this.sheet.dual_mod_gate";

            /// <summary>
            /// The only Activities key under the runtime prefix; every key above it uses the sheet
            /// prefix.
            /// </summary>
            public const string reset_on_start = "this.runtime.reset_on_start";

            /// <summary>
            /// The last three keys use the progress prefix, for completion count, stars and
            /// percentage.
            /// </summary>
            public const string complete_count = "this.progress.complete_count";
            public const string stars = "this.progress.stars";
            public const string perc = "this.progress.perc";
        }
    }
}
