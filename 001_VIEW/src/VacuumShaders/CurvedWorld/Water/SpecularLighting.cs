/*
 * Each frame, copies the assigned light's forward direction into the water's shared material as
 * _WorldLightDir, so every object using that material gets the same direction.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    [ExecuteInEditMode()]
    [RequireComponent(typeof(WaterBase))]
    [AddComponentMenu("VacuumShaders/Curved World/Water/SpecularLighting")]
    public class SpecularLighting : MonoBehaviour
    {
        public Transform specularLight;

        private WaterBase m_WaterBase;

        public void Start()
        {
            m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
        }//Start

        public void Update()
        {
            if (!m_WaterBase) m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));

            // Nothing is set when no light is assigned or the water has no shared material.
            if (specularLight && m_WaterBase.sharedMaterial)
            {
                m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
            }
        }//Update
    }//CLASS
}//NAMESPACE
