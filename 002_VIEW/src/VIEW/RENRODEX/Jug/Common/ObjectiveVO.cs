using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// An objective from the sheet: the activities it groups, in sheet order.
    /// </summary>
    public class ObjectiveVO : BaseVO
    {
        public ObjectiveVO()
        {
            activities = new List<ActivityVO>();
        }

        public List<ActivityVO> activities { get; set; }
    }
}
