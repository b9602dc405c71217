/*
 * Container that holds a reward list in a single rewards field.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common {
    public class RewardsSerializationProxy {
        public List<LyksRewardVO> rewards;
    }
}
