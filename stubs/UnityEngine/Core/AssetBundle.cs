// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// AssetBundle: a placeholder bundle. Its bytes are JSON {"scenes":[...],"assets":[...]} (either list):
// it names those scene paths and assets; other bytes are not a bundle (null, as in Unity). An asset
// asked for by one of its names is a blank object of the asked type. "children": {"<asset>": {"<child>":
// [<component>, ...]}} gives a prefab asset its named child objects (the parts of a model, or the items
// of an object pack) with those components: a UnityEngine component by its name (blank; a renderer with
// one blank material), or a game component by its full type name, given as a string or as {"type":
// "<name>", "<field>": <value>, ...} with the values of its fields. The scenes of a loaded bundle can be
// loaded by name (empty unless registered).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        private readonly string[] scenePaths;
        private readonly string[] assetNames;
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private readonly JObject children;

        private AssetBundle(string[] scenePaths, string[] assetNames, JObject children)
        {
            this.scenePaths = scenePaths;
            this.assetNames = assetNames;
            this.children = children;
        }

        /// <summary>Reads the bundle's names from its bytes and counts it loaded; null if the bytes are not a bundle.</summary>
        internal static AssetBundle FromBytes(byte[] bytes)
        {
            string[] scenes = new string[0];
            string[] names = new string[0];
            JObject children = null;
            try
            {
                JObject json = JObject.Parse(Encoding.UTF8.GetString(bytes ?? new byte[0]));
                JArray s = json["scenes"] as JArray;
                JArray a = json["assets"] as JArray;
                if (s == null && a == null)
                {
                    return null;
                }
                if (s != null)
                {
                    scenes = s.Select(t => (string)t).ToArray();
                }
                if (a != null)
                {
                    names = a.Select(t => (string)t).ToArray();
                }
                children = json["children"] as JObject;
            }
            catch (Exception)
            {
                // Not a placeholder description: not a bundle.
                return null;
            }
            AssetBundle bundle = new AssetBundle(scenes, names, children);
            bundle.name = names.Length > 0 ? Path.GetFileNameWithoutExtension(names[0]) : "AssetBundle";
            loaded.Add(bundle);
            return bundle;
        }

        internal static bool AnyLoadedBundleNamesScene(string sceneName)
        {
            return loaded.Any(b => b.scenePaths.Any(p => p == sceneName || Path.GetFileNameWithoutExtension(p) == sceneName));
        }

        internal static void UnloadAllBundles()
        {
            loaded.Clear();
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(binary);
        }

        public string[] GetAllScenePaths()
        {
            return (string[])scenePaths.Clone();
        }

        public string[] GetAllAssetNames()
        {
            return (string[])assetNames.Clone();
        }

        /// <summary>The first asset the bundle names, as a prefab.</summary>
        public Object mainAsset
        {
            get { return assetNames.Length == 0 ? null : Asset(assetNames[0], typeof(GameObject)); }
        }

        public Object[] LoadAllAssets()
        {
            return assetNames.Select(n => Asset(n, typeof(GameObject))).Where(o => o != null).ToArray();
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return new AssetBundleRequest(Asset(name, typeof(T)));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in assets.Values)
                {
                    EngineLoop.DestroyNow(o);
                }
            }
            assets.Clear();
        }

        /// <summary>A named asset (full path or file name, any case) as a blank object of the type; null if not named.</summary>
        private Object Asset(string name, Type type)
        {
            string match = assetNames.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase));
            if (match == null)
            {
                return null;
            }
            string key = type.FullName + "|" + match;
            Object found;
            if (!assets.TryGetValue(key, out found) || !found)
            {
                found = Resources.Placeholder(type, Path.GetFileNameWithoutExtension(match));
                GameObject prefab = found is Component ? ((Component)found).gameObject : found as GameObject;
                JObject parts = children == null ? null : children[match] as JObject;
                if (prefab != null && parts != null)
                {
                    AddChildren(prefab, parts);
                }
                assets[key] = found;
            }
            return found;
        }

        private static void AddChildren(GameObject prefab, JObject parts)
        {
            foreach (JProperty part in parts.Properties())
            {
                GameObject child = new GameObject(part.Name, true);
                child.transform.SetParentRaw(prefab.transform);
                foreach (JToken component in (JArray)part.Value)
                {
                    JObject values = component as JObject;
                    string typeName = values != null ? (string)values["type"] : (string)component;
                    Type type = typeof(GameObject).Assembly.GetType("UnityEngine." + typeName)
                        ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
                    Component added = EngineLoop.AddComponent(child, type, false);
                    Renderer renderer = added as Renderer;
                    if (renderer != null)
                    {
                        // An imported mesh comes with its default material.
                        renderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
                    }
                    if (added != null && values != null)
                    {
                        foreach (JProperty value in values.Properties().Where(v => v.Name != "type"))
                        {
                            System.Reflection.FieldInfo field = type.GetField(value.Name);
                            field.SetValue(added, value.Value.ToObject(field.FieldType));
                        }
                    }
                }
            }
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(byte[] bytes) : this(new Holder(), bytes)
        {
        }

        private AssetBundleCreateRequest(Holder holder, byte[] bytes) : base(() => holder.bundle = AssetBundle.FromBytes(bytes))
        {
            holder.request = this;
        }

        private sealed class Holder
        {
            public AssetBundleCreateRequest request;

            public AssetBundle bundle
            {
                set { request.m_Bundle = value; }
            }
        }

        public AssetBundle assetBundle
        {
            get { return m_Bundle; }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object m_Asset;

        internal AssetBundleRequest(Object asset) : base(null)
        {
            m_Asset = asset;
        }

        public Object asset
        {
            get { return isDone ? m_Asset : null; }
        }
    }
}
