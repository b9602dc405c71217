/*
 * Sets the global shader keywords WATER_VERTEX_DISPLACEMENT_ON and _OFF to follow this component's
 * enabled state, which affects every shader that uses them.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    [ExecuteInEditMode()]
    [RequireComponent(typeof(WaterBase))]
    [AddComponentMenu("VacuumShaders/Curved World/Water/Displace")]
    public class Displace : MonoBehaviour
    {
        public void Awake()
        {
            // Awake also runs on a component that starts disabled, where OnEnable is not called,
            // so the OFF keyword is still set at start.
            if(enabled)
                OnEnable();
            else
                OnDisable();
        }//Awake

        public void OnEnable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }//OnEnable

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }//OnDisable
    }//CLASS
}//NAMESPACE
