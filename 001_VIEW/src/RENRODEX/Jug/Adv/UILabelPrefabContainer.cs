using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Holds the label prefab that VocabManagerView instantiates for each vocabulary label.
    /// </summary>
    public class UILabelPrefabContainer : MonoBehaviour
    {
        public GameObject LabelPrefab;
    }
}
