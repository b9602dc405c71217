namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// One row of the launch sheet's activities table, as it is written in the JSON.
    /// </summary>
    public class ActivitiesJSON
    {
        public ActivitiesJSON() { }

        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string icon_url { get; set; }
        public string bw_icon_url { get; set; }
        public string unlock { get; set; }
        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA".
        /// </summary>
        public string background_color { get; set; }
        public string loading_image { get; set; }
        public string loading_hint { get; set; }
        public string grammar_concept { get; set; }
        public string first_time_reward { get; set; }
        public string subsequent_reward { get; set; }
        public bool show_completion_popup { get; set; }
        /// <summary>
        /// "|"-separated "wordKey@..." entries; see ActivityVO.OnWordsLearnedChanged.
        /// </summary>
        public string words_learned { get; set; }
        public int unique_word_count { get; set; }
        public int total_quests { get; set; }
        public string speed_mod { get; set; }
        public string accuracy_mod { get; set; }
        public string speed_mod_gate { get; set; }
        public string accuracy_mod_gate { get; set; }
        public string dual_mod_gate { get; set; }
        public bool is_assesment { get; set; }
    }
}
