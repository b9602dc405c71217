// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// Object: names, instance ids, Instantiate/Destroy and Unity's "destroyed object equals null" rule.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        internal string m_Name;
        internal bool m_Destroyed;
        private int instanceId;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        /// <summary>A copy of an asset (texture, material...): all its fields, a new id.</summary>
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = nextInstanceId++;
            copy.m_Destroyed = false;
            copy.OnCopied();
            return copy;
        }

        /// <summary>Called on a copy made by Instantiate once its fields are set, so a type can copy the
        /// collections it holds instead of sharing them with the original.</summary>
        internal virtual void OnCopied()
        {
        }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>True while the object has not been destroyed (Unity's implicit bool).</summary>
        internal virtual bool IsLiveObject
        {
            get { return !m_Destroyed; }
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && exists.IsLiveObject;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || !x.IsLiveObject;
            bool yNull = ReferenceEquals(y, null) || !y.IsLiveObject;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return (name ?? "") + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate -------------------------------------------------------------------------------

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, position, rotation);
        }

        // ---- Destroy -----------------------------------------------------------------------------------

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            EngineLoop.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>Keeps a root GameObject (or a component's GameObject) when a scene is loaded Single.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (ReferenceEquals(go, null) || !go)
            {
                return;
            }
            GameObject root = go.transform.root.gameObject;
            if (!ReferenceEquals(root, go))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            root.sceneRecord = SceneRecord.DontDestroyOnLoad;
        }

        // ---- Find --------------------------------------------------------------------------------------

        public static Object FindObjectOfType(Type type)
        {
            return EngineLoop.FindObjects(type, false).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineLoop.FindObjects(type, false).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.FindObjects(typeof(T), false).Cast<T>().ToArray();
        }
    }
}
