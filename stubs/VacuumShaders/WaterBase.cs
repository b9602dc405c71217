// Stand-in for VacuumShaders Curved World water (WaterBase): plain; holds the water material its tiles and lighting use.
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;

        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
        }
    }
}
