using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// COMMAND_START_WITH_RHYTHM (config play_rhythm_first): plays the rhythm mini-game named by
    /// the config entry rhythm_activity (with rhythm_vocab_override_ids) before the adventure,
    /// then loads the full adventure once RHYTHM_COMPLETE arrives. Without a rhythm activity the
    /// adventure loads at once.
    /// </summary>
    public class StartWithRhythmCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            string activity = ConfigValue("rhythm_activity");
            if (string.IsNullOrEmpty(activity))
            {
                Debug.LogError("play_rhythm_first is set but the Config sheet names no rhythm_activity; loading the adventure");
                dispatcher.Dispatch("COMMAND_LOAD_FULL_ADVENTURE");
                return;
            }

            Retain();
            dispatcher.AddListener("RHYTHM_COMPLETE", OnRhythmComplete);
            dispatcher.Dispatch("COMMAND_LAUNCH_RHYTHM", new KeyValuePair<string, string>(activity, ConfigValue("rhythm_vocab_override_ids")));
        }

        private void OnRhythmComplete()
        {
            dispatcher.RemoveListener("RHYTHM_COMPLETE", OnRhythmComplete);
            dispatcher.Dispatch("COMMAND_LOAD_FULL_ADVENTURE");
            Release();
        }

        private string ConfigValue(string id)
        {
            ConfigDataVO entry = model.configs == null ? null : model.configs.FirstOrDefault(c => c.id == id);
            return entry != null ? entry.value : null;
        }
    }
}
