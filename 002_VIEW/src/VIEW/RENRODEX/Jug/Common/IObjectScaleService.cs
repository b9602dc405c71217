/*
 * Declares one call that computes a scale and an offset from a target vector and a GameObject,
 * returning both through out parameters.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IObjectScaleService
    {
        void GetScale(Vector3 target, GameObject obj, out Vector3 scale,out Vector3 offset);
    }
}
