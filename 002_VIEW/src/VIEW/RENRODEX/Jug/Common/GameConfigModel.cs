using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The player's game settings. Gender, native language, the chosen skill level and the
    /// practice reminder live in the persisted "prefs" globals; the skill level is kept there by
    /// id and looked up among the sheet's skill levels. Changes are announced on the model's own
    /// dispatcher: SKILL_CHANGED, PRACTICE_ENABLED_CHANGED, MUSIC_VOLUME_CHANGED.
    /// </summary>
    public class GameConfigModel : IGameConfigModel
    {
        public const string SKILL_CHANGED = "SKILL_CHANGED";
        public const string PRACTICE_ENABLED_CHANGED = "PRACTICE_ENABLED_CHANGED";
        public const string MUSIC_VOLUME_CHANGED = "MUSIC_VOLUME_CHANGED";

        private List<SkillLevelVO> _skillLevels;
        private float _musicVolume = 1f;

        public GameConfigModel()
        {
            dispatcher = new EventDispatcher();
        }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        public IEventDispatcher dispatcher { get; private set; }

        /// <summary>
        /// The sheet's skill levels unless another list was set.
        /// </summary>
        public List<SkillLevelVO> skillLevels
        {
            get
            {
                if (_skillLevels == null && objectivesModel != null)
                {
                    return objectivesModel.skillLevels;
                }
                return _skillLevels;
            }
            set
            {
                _skillLevels = value;
            }
        }

        /// <summary>
        /// The skill level whose id is in "prefs.skillLevel"; null when none is chosen or the
        /// sheet has no such level. Setting null clears the choice.
        /// </summary>
        public SkillLevelVO skillLevel
        {
            get
            {
                string id = Globals.Instance.Get<string>("prefs.skillLevel");
                List<SkillLevelVO> levels = skillLevels;
                if (string.IsNullOrEmpty(id) || levels == null)
                {
                    return null;
                }
                return levels.Find(l => l.id == id);
            }
            set
            {
                Globals.Instance.Set("prefs.skillLevel", value == null ? string.Empty : value.id);
                dispatcher.Dispatch(SKILL_CHANGED, value);
            }
        }

        /// <summary>
        /// True once the player has chosen a gender.
        /// </summary>
        public bool hasValues
        {
            get { return !string.IsNullOrEmpty(Globals.Instance.Get<string>("prefs.gender")); }
        }

        public bool isMale
        {
            get { return Globals.Instance.Get<string>("prefs.gender") != "female"; }
            set { Globals.Instance.Set("prefs.gender", value ? "male" : "female"); }
        }

        public bool cheat { get; set; }

        public string nativeLanguage
        {
            get { return Globals.Instance.Get<string>("prefs.nativeLanguage"); }
            set { Globals.Instance.Set("prefs.nativeLanguage", value); }
        }

        public bool practiceReminderEnabled
        {
            get { return Globals.Instance.Get<bool>("prefs.practiceReminderEnabled"); }
            set
            {
                Globals.Instance.Set("prefs.practiceReminderEnabled", value);
                dispatcher.Dispatch(PRACTICE_ENABLED_CHANGED, value);
            }
        }

        /// <summary>
        /// Minutes after midnight.
        /// </summary>
        public int practiceReminderTime
        {
            get { return Globals.Instance.Get<int>("prefs.practiceReminderTime"); }
            set { Globals.Instance.Set("prefs.practiceReminderTime", value); }
        }

        /// <summary>
        /// Not saved: modules turn the menu music down while they play.
        /// </summary>
        public float musicVolume
        {
            get { return _musicVolume; }
            set
            {
                _musicVolume = value;
                dispatcher.Dispatch(MUSIC_VOLUME_CHANGED, value);
            }
        }

        /// <summary>
        /// The activity after adv in the current skill level's play order (its objectives' activities
        /// one after another); null when adv is the last or is not in that order.
        /// </summary>
        public string NextAdventure(string adv)
        {
            SkillLevelVO level = skillLevel;
            if (level == null || objectivesModel == null)
            {
                return null;
            }

            List<string> order = new List<string>();
            foreach (string objectiveID in level.objectives)
            {
                ObjectiveVO objective;
                if (objectivesModel.objectives.TryGetValue(objectiveID, out objective))
                {
                    objective.activities.ForEach(a => order.Add(a.id));
                }
            }

            int at = order.IndexOf(adv);
            return at >= 0 && at < order.Count - 1 ? order[at + 1] : null;
        }
    }
}
