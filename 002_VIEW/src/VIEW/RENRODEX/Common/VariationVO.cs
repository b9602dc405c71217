using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The "variations" part of variations.json: the A/B tests, and per language the
    /// localization patches to apply.
    /// </summary>
    public class VariationVO
    {
        public List<ABTestVO> ABTests = new List<ABTestVO>();
        public Dictionary<SystemLanguage, List<PatchSetVO>> Localization = new Dictionary<SystemLanguage, List<PatchSetVO>>();
    }
}
