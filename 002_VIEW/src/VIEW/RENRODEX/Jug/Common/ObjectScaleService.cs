using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Fits an object into a box: scale is the uniform scale that makes the object's rendered
    /// bounds fit inside target, and offset the local position that centres the scaled object on
    /// its parent's origin.
    /// </summary>
    public class ObjectScaleService : IObjectScaleService
    {
        public void GetScale(Vector3 target, GameObject obj, out Vector3 scale, out Vector3 offset)
        {
            scale = Vector3.one;
            offset = Vector3.zero;

            Renderer[] renderers = obj == null ? new Renderer[0] : obj.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return;
            }

            Bounds bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
            {
                bounds.Encapsulate(renderers[i].bounds);
            }

            // Bounds are in world space, so the object's own position and scale are taken out
            // first (the object is expected to sit unrotated at the root).
            Vector3 current = obj.transform.localScale;
            Vector3 size = new Vector3(Unscale(bounds.size.x, current.x), Unscale(bounds.size.y, current.y), Unscale(bounds.size.z, current.z));
            Vector3 from = bounds.center - obj.transform.position;
            Vector3 centre = new Vector3(Unscale(from.x, current.x), Unscale(from.y, current.y), Unscale(from.z, current.z));

            float factor = float.MaxValue;
            factor = Fit(factor, target.x, size.x);
            factor = Fit(factor, target.y, size.y);
            factor = Fit(factor, target.z, size.z);
            if (factor == float.MaxValue)
            {
                return;
            }

            scale = new Vector3(factor, factor, factor);
            offset = -centre * factor;
        }

        private static float Unscale(float size, float scale)
        {
            return scale == 0f ? size : size / Mathf.Abs(scale);
        }

        private static float Fit(float factor, float target, float size)
        {
            if (size <= 0f || target <= 0f)
            {
                return factor;
            }
            return Mathf.Min(factor, target / size);
        }
    }
}
