using UnityEngine;

namespace VIEW.DormeLin.Actor
{
    /// <summary>
    /// Keeps an avatar model standing on its root: after its visible meshes change (Dirty), the
    /// model is moved up or down so the lowest point of its active renderers (the shoes) is at the
    /// root's height.
    /// </summary>
    public class ShoeAlignment : MonoBehaviour
    {
        public bool Dirty { get; set; }

        void Awake()
        {
            Dirty = true;
        }

        void LateUpdate()
        {
            if (!Dirty)
            {
                return;
            }
            Dirty = false;
            Align();
        }

        private void Align()
        {
            bool found = false;
            float lowest = 0f;
            foreach (Renderer rend in GetComponentsInChildren<Renderer>())
            {
                if (!rend.enabled || !rend.gameObject.activeInHierarchy)
                {
                    continue;
                }
                float y = rend.bounds.min.y;
                if (!found || y < lowest)
                {
                    lowest = y;
                    found = true;
                }
            }
            if (!found)
            {
                return;
            }

            float ground = transform.parent != null ? transform.parent.position.y : 0f;
            transform.position = transform.position + new Vector3(0f, ground - lowest, 0f);
        }
    }
}
