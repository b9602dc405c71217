using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// One segment of an A/B test: its id, its share of the population (weight, summed over the
    /// test's segments) and the patches a user in this segment gets.
    /// </summary>
    public class TestSegmentVO
    {
        public string id;
        public ulong weight;
        public List<PatchSetVO> patches = new List<PatchSetVO>();
    }
}
