using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Scene component on the object tagged LevelSetup in a level bundle: it names the prefabs
    /// that SetupWorldCommand instantiates for this level (camera rig, goal indicator, dynamic
    /// skybox camera).
    /// </summary>
    public class LevelSetup : MonoBehaviour
    {
        public GameObject cameraPrefab;
        public GameObject GoalIndicatorPrefab;
        public GameObject dynamicSkyboxCameraPrefab;
    }
}
