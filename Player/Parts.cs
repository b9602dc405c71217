using UnityEngine;

namespace Player
{
    /// <summary>
    /// The parts the scenes give their objects, as the editor adds them (used with
    /// <c>using static Player.Parts</c>).
    /// </summary>
    public static class Parts
    {
        /// <summary>A new object under the parent.</summary>
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>A new object under the parent with a T (for Transform, its own).</summary>
        public static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject go = Child(parent, name);
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        /// <summary>
        /// A button, with the collider that takes its clicks (and, named with "tool=", the widget
        /// its menu registers under that name).
        /// </summary>
        public static UIButton Button(GameObject parent, string name)
        {
            UIButton button = Child<UIButton>(parent, name);
            button.gameObject.AddComponent<BoxCollider>();
            if (name.Contains("tool="))
            {
                button.gameObject.AddComponent<UIWidget>();
            }
            return button;
        }
    }
}
