/*
 * Inherits the keyword toggling from Displace unchanged and shows it under its own component menu
 * entry.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld.Water
{
    [ExecuteInEditMode()]
    [RequireComponent(typeof(WaterBase))]
    [AddComponentMenu("VacuumShaders/Curved World/Water/GerstnerDisplace")]
    public class GerstnerDisplace : Displace 
    {
    }//CLASS
}//NAMESPACE
