// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// Resources: assets from the game's data folder Resources/ (Application.dataPath). A text file of the
// name (.txt .json .bytes .csv .xml ...) gives a TextAsset; a prefab or art asset that has no file is a
// blank placeholder of the asked type named after the path, or, for a prefab the player registered, that
// blank prefab filled by the player's code (the components and children the editor would have given it).
// The same path gives the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text) : this("", Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(string name, byte[] bytes)
        {
            m_Name = name;
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly string[] AudioExtensions = { ".wav", ".ogg", ".mp3" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

        /// <summary>The prefab at path (without a file) is made by fill, given the blank prefab.</summary>
        public static void Register(string path, Action<GameObject> fill)
        {
            prefabs[path] = fill;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        private static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = systemTypeInstance.FullName + "|" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found)
            {
                return found;
            }
            found = LoadUncached(path, systemTypeInstance);
            if (found != null)
            {
                cache[key] = found;
            }
            return found;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string file = FindTextFile(path);
            string name = Path.GetFileName(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(name, File.ReadAllBytes(file));
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            Object fromFile = FromArtFile(Path.Combine(Root, path.Replace('\\', '/')), type, name);
            if (fromFile != null)
            {
                return fromFile;
            }
            Action<GameObject> fill;
            if (prefabs.TryGetValue(path, out fill) && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject prefab = new GameObject(name, true);
                using (EngineLoop.DeferActivation())
                {
                    fill(prefab);
                }
                // What the fill hung below the prefab is part of the asset: in no scene, no lifecycle.
                foreach (Transform part in prefab.GetComponentsInChildren<Transform>(true))
                {
                    part.gameObject.isAsset = true;
                }
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type);
            }
            // Untyped loads in the game are prefabs, so an untyped missing asset is a blank prefab.
            return Placeholder(type == typeof(Object) ? typeof(GameObject) : type, name);
        }

        /// <summary>An image file gives a blank texture of its size; a sound file a clip of its samples or length.</summary>
        private static Object FromArtFile(string basePath, Type type, string name)
        {
            if (type.IsAssignableFrom(typeof(AudioClip)) && type != typeof(Object))
            {
                foreach (string ext in AudioExtensions)
                {
                    if (File.Exists(basePath + ext))
                    {
                        return AudioClip.FromBytes(name, File.ReadAllBytes(basePath + ext));
                    }
                }
            }
            if (type.IsAssignableFrom(typeof(Texture2D)) && type != typeof(Object))
            {
                foreach (string ext in ImageExtensions)
                {
                    if (File.Exists(basePath + ext))
                    {
                        Texture2D texture = new Texture2D(2, 2);
                        texture.LoadImage(File.ReadAllBytes(basePath + ext));
                        texture.name = name;
                        return texture;
                    }
                }
            }
            return null;
        }

        private static string FindTextFile(string path)
        {
            string basePath = Path.Combine(Root, path.Replace('\\', '/'));
            foreach (string ext in TextExtensions)
            {
                if (File.Exists(basePath + ext))
                {
                    return basePath + ext;
                }
            }
            return null;
        }

        /// <summary>A blank asset of the asked type: a prefab GameObject (with the component if a component is asked), or an empty asset object.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                return new GameObject(name, true);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Transform))
                {
                    return type == typeof(Transform) ? new GameObject(name, true).transform : null;
                }
                GameObject prefab = new GameObject(name, true);
                return EngineLoop.AddComponent(prefab, type, false);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.name = name;
                return texture;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object asset;
            try
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                asset = (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
            asset.name = name;
            return asset;
        }

        /// <summary>Every asset in the folder Resources/path whose kind of file fits the asked type.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            List<T> found = new List<T>();
            Type type = typeof(T);
            HashSet<string> seen = new HashSet<string>();
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                bool fits = type.IsAssignableFrom(typeof(TextAsset)) && TextExtensions.Contains(ext)
                    || type.IsAssignableFrom(typeof(AudioClip)) && AudioExtensions.Contains(ext)
                    || type.IsAssignableFrom(typeof(Texture2D)) && ImageExtensions.Contains(ext)
                    || ext == ".prefab" && (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type));
                if (!fits || !seen.Add(Path.GetFileNameWithoutExtension(file)))
                {
                    continue;
                }
                string rel = Path.Combine(path, Path.GetFileNameWithoutExtension(file));
                Object asset = Load(rel, typeof(T));
                if (asset is T)
                {
                    found.Add((T)asset);
                }
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(null);
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
