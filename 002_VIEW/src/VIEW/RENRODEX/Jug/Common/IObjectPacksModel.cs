/*
 * Declares packs as a two-level map from an outer string key to an inner string key to a
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IObjectPacksModel
    {
        Dictionary<string, Dictionary<string, GameObject>> packs { get; }
    }
}
