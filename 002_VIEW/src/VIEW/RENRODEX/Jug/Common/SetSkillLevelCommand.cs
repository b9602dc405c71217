/*
 * Parses the first shell argument as a skill level id, finds the first level with that id in the
 * objectives model, and stores it as the game config's skill level; an unknown id throws
 * ShellArgException and leaves the current level unchanged.
 */
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// set_skill &lt;id&gt;: makes the sheet's skill level with that id the player's skill level.
    /// </summary>
    public class SetSkillLevelCommand : ShellCommand
    {
        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        private class MyArgs
        {
            [ShellArg(1)]
            public string skillLevel;
        }

        public override void ShellExec(string[] args)
        {
            MyArgs myArgs = ArgParse<MyArgs>(args);
            SkillLevelVO level = objectivesModel.skillLevels.Find(s => s.id == myArgs.skillLevel);
            if (level == null)
            {
                throw new ShellArgException("No skill level " + myArgs.skillLevel);
            }
            gameConfigModel.skillLevel = level;
        }
    }
}
