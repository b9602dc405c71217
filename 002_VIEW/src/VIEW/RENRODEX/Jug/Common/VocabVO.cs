using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A vocabulary item: the object pack holding its 3D prefab, its flat image, and the prefab
    /// once the pack has been downloaded (null until then).
    /// </summary>
    public class VocabVO : BaseVO
    {
        public string packURL { get; set; }
        public string imageURL { get; set; }
        public GameObject prefab { get; set; }
    }
}
