using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A skill level from the sheet: the objective ids played at that level, in order, and the
    /// adventure the map starts from.
    /// </summary>
    public class SkillLevelVO : BaseVO
    {
        public SkillLevelVO()
        {
            objectives = new List<string>();
        }

        public List<string> objectives { get; set; }
        public string rootAdventure { get; set; }
    }
}
