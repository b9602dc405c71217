using VIEW.RENRODEX.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common 
{
    //used to passing mini-game data to the minigame module
    public interface IMiniGameDataModel
    {
        string activity { get; set; }
        string label { get; set; }
        int stars { get; set; }
        Texture background { get; set; }
        float backgroundAspect { get; set; }
        string parameters { get; set; }
        /// <summary>
        /// The background is held both as a Texture and as its URL, along with its aspect.
        /// </summary>
        string backgroundURL { get; set; }

    }
}
