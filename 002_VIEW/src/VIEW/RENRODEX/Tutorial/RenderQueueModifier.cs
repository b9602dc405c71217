/*
 * Keeps the renderers under this object drawn just in front of or just behind a target NGUI
 * widget. It sets their material render queue one above or below the widget's draw call queue.
 * SetTarget hides the renderers until the widget has a draw call. LateUpdate repeats the check
 * each frame so the renderers follow any change in that queue.
 */
using System.Collections.Concurrent;

using UnityEngine;

namespace VIEW.RENRODEX.Tutorial
{
    public class RenderQueueModifier : MonoBehaviour 
    {
        public enum RenderType 
        { 
            FRONT, BACK 
        }

        UIWidget m_target;
        RenderType m_type;

        Renderer[] _renderers;
        int _lastQueue;

        public void SetTarget(UIWidget target, RenderType type)
        {
            m_target = target;
            m_type = type;

            // Renderers are gathered once, so children added later are not adjusted.
            _renderers = GetComponentsInChildren<Renderer>();
            SetRenderersVisible(false);
            SetQueue();
        }

        void LateUpdate() 
        {
            SetQueue();
        }

        void SetQueue()
        {
            if(m_target == null || m_target.drawCall == null)
                return;

            SetRenderersVisible(true);
            int queue = m_target.drawCall.renderQueue;
            // Example: a draw call at queue 3000 gives 3001 for FRONT and 2999 for BACK.
            queue += (m_type == RenderType.FRONT) ? 1 : -1;

            // Materials are written only when the computed queue differs from the last one
            // applied.
            if(_lastQueue != queue)
            {
                _lastQueue = queue;

                foreach (Renderer rend in _renderers)
                {
                    // Reading rend.material gives each renderer its own material instance, so
                    // shared materials keep their queue.
                    rend.material.renderQueue = _lastQueue;
                }
            }
        }

        void SetRenderersVisible(bool visible)
        {
            foreach(Renderer rend in _renderers)
            {
                rend.enabled = visible;
            }
        }
    }
}
