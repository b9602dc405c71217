// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// GameObject: a named holder of components in a Transform hierarchy, active or not, in a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        /// <summary>A prefab or bundle asset: not in any scene, no lifecycle; Instantiate makes live copies.</summary>
        internal bool isAsset;
        internal SceneRecord sceneRecord;
        private Transform m_Transform;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            isAsset = asset;
            m_Transform = new Transform();
            m_Transform.gameObject = this;
            this.components.Add(m_Transform);
            if (!asset)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, and null or empty becomes Untagged; Unity throws a
            // UnityException when the tag is not defined in the Tag Manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// Any int is kept in this stub, while Unity accepts only layers 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || m_Destroyed)
                {
                    return false;
                }
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineLoop.RefreshActivation(this);
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        // ---- components ---------------------------------------------------------------------------------

        public Component AddComponent(Type componentType)
        {
            return EngineLoop.AddComponent(this, componentType, true);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)EngineLoop.AddComponent(this, typeof(T), true);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.m_Destroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            object c = ComponentsInChildren(typeof(T), false).FirstOrDefault();
            return c == null ? default(T) : (T)c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            object c = ComponentsInParent(typeof(T)).FirstOrDefault();
            return c == null ? default(T) : (T)c;
        }

        /// <summary>Depth first, this object first; inactive objects are skipped unless asked for.</summary>
        private IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset)
            {
                yield break;
            }
            if (isAsset && !includeInactive && !m_ActiveSelf)
            {
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    yield return c;
                }
            }
            foreach (Transform child in m_Transform.children.ToArray())
            {
                foreach (Component c in child.gameObject.ComponentsInChildren(type, includeInactive))
                {
                    yield return c;
                }
            }
        }

        private IEnumerable<Component> ComponentsInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.gameObject;
                if (!go.activeInHierarchy && !go.isAsset)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- messages -----------------------------------------------------------------------------------

        /// <summary>Calls the named parameterless method (public or not) on every script here.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && LifecycleMethods.Find(mb.GetType(), methodName, 0) != null)
                {
                    received = true;
                    LifecycleMethods.Call(mb, methodName);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding -----------------------------------------------------------------------------------

        /// <summary>The first active GameObject with this name, or with this path ("a/b", "/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.Contains("/"))
            {
                bool fromRoot = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in EngineLoop.LiveGameObjects())
                {
                    if (go.name != first || (fromRoot && go.transform.m_Parent != null))
                    {
                        continue;
                    }
                    Transform found = rest == null ? go.transform : go.transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return EngineLoop.LiveGameObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined just matches nothing here, which gives null from this method
        /// and an empty array from FindGameObjectsWithTag; Unity throws a UnityException for such a
        /// tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineLoop.LiveGameObjects().FirstOrDefault(go => go.m_Tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.LiveGameObjects().Where(go => go.m_Tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
