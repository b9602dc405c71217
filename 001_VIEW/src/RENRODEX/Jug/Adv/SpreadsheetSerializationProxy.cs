/*
 * Bundles lists of config, actor, label, screen, goal, quest, script element, script content,
 * script item and ambient animation records in public fields, with no logic. Each list stays null
 * until assigned.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Jug.Adv;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class SpreadsheetSerializationProxy
    {
        public List<ConfigDataVO> Config;
        public List<ActorVO> Actors;
        public List<LabelVO> Labels;
        public List<ScreenDataVO> Screens;
        public List<GoalVO> Goals;
        public List<QuestVO> Quest;
        public List<ScriptElementVO> ScriptElements;
        public List<ScriptContentVO> ScriptContent;
        public List<ScriptItemVO> ScriptItems;
        public List<AmbientAnimationVO> AmbientAnimations;
    }
}
