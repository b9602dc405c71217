using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// An A/B test from variations.json. A user whose labels do not match label gets
    /// defaultSegment; canUpdate false keeps a user on the segment recorded earlier.
    /// </summary>
    public class ABTestVO
    {
        public string id;
        public string label;
        public string defaultSegment;
        public bool canUpdate;
        public List<TestSegmentVO> segments = new List<TestSegmentVO>();
    }
}
