/*
 * Declares settable background state in three parts: a solid color with its toggle, an image with
 * its url, texture, tint and aspect, and an AssetBundle scene with its url, name, rules and loaded
 * flag.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common 
{
    public interface IBackgroundSceneModel
    {
        bool showBackgroundColor { get; set; }
        Color backgroundColor { get; set; }
    
        bool showBackgroundImage { get; set; }
        string backgroundImageUrl { get; set; }
        Texture backgroundImage { get; set; }
        Color backgroundImageTint { get; set; }
        float backgroundAspect { get; set; }
    
        string backgroundSceneURL { get; set; }
        string backgroundSceneName { get; set; }
    
        AssetBundle backgroundScene { get; set; }

        string backgroundSceneRules { get; set; }
        bool backgroundSceneLoaded { get; set; }

        /// <summary>
        /// path holds Transforms, effects is a jagged array of GameObject arrays, camPosition is a
        /// float, and camLoop is a flag.
        /// </summary>
        Transform[] path { get; set; }
        GameObject[][] effects { get; set; }
        float camPosition { get; set; }
        bool camLoop { get; set; }
    }
}
