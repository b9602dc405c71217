using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Downloaded object packs: pack file name to (contract id to prefab).
    /// </summary>
    public class ObjectPacksModel : IObjectPacksModel
    {
        private Dictionary<string, Dictionary<string, GameObject>> _packs = new Dictionary<string, Dictionary<string, GameObject>>();

        public Dictionary<string, Dictionary<string, GameObject>> packs
        {
            get { return _packs; }
        }
    }
}
