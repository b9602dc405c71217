/*
 * Declares settable game configuration: current and available skill levels, gender, cheat, native
 * language, practice reminder settings, music volume, a next-adventure lookup, and a dispatcher.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IGameConfigModel
    {
        SkillLevelVO skillLevel { get; set; }
        List<SkillLevelVO> skillLevels { get; set; }
        /// <summary>
        /// hasValues is read-only, unlike the settable state members around it.
        /// </summary>
        bool hasValues { get; }
        bool isMale { get; set; }
        bool cheat { get; set; }
        string nativeLanguage { get; set; }
        bool practiceReminderEnabled { get; set; }
        int practiceReminderTime { get; set; }
        string NextAdventure(string adv);
        float musicVolume { get; set; }
        IEventDispatcher dispatcher { get; }
    }
}
