// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// EngineLoop has no Unity counterpart: it is the stand-in's own frame loop, driven by the player
// program and by tests. It keeps the live objects, the scene registry (name -> code creating the
// scene's root objects) and runs one frame per Step with a fixed time step:
//   async operations due, Start, FixedUpdate, bodies moved by their velocity, Update, coroutines,
//   Invoke calls, movies played on, LateUpdate, WaitForEndOfFrame, destruction of the objects
//   destroyed this frame, then scene loads asked for.
// Awake/OnEnable (and an AudioSource's play on awake) run at once when a component is added to (or
// an object becomes) active; while a scene's roots are being created they wait until the whole
// scene is built, as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> sceneRegistry = new Dictionary<string, Action>();
        private static readonly List<SceneRecord> loadedScenes = new List<SceneRecord>();
        private static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
        private static readonly List<KeyValuePair<string, LoadSceneMode>> pendingSceneLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        private static SceneRecord activeScene;
        private static SceneRecord loadingScene;
        private static int deferActivation;

        /// <summary>The fixed time step of one frame, in seconds.</summary>
        public static float FixedDeltaTime { get; set; } = 1f / 30f;

        /// <summary>Number of frames stepped since the last Reset.</summary>
        public static int Frame { get; private set; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; private set; }

        // ---- scenes ------------------------------------------------------------------------------------

        /// <summary>Makes a scene loadable by name: createRoots builds its root objects.</summary>
        public static void RegisterScene(string name, Action createRoots)
        {
            sceneRegistry[name] = createRoots;
        }

        /// <summary>Loads a scene at once, Single: the objects of the scenes loaded before are destroyed.</summary>
        public static void LoadScene(string name)
        {
            LoadSceneNow(name, LoadSceneMode.Single);
        }

        internal static bool CanLoadScene(string name)
        {
            return name != null && (sceneRegistry.ContainsKey(name) || AssetBundle.AnyLoadedBundleNamesScene(name));
        }

        internal static SceneRecord LoadSceneNow(string name, LoadSceneMode mode)
        {
            if (!CanLoadScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            Action createRoots;
            sceneRegistry.TryGetValue(name, out createRoots);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in LiveGameObjects())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null && go.sceneRecord != SceneRecord.DontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                foreach (SceneRecord s in loadedScenes)
                {
                    s.isLoaded = false;
                }
                loadedScenes.Clear();
                Compact();
            }
            SceneRecord record = new SceneRecord(name);
            loadedScenes.Add(record);
            if (mode == LoadSceneMode.Single || activeScene == null || !activeScene.isLoaded)
            {
                activeScene = record;
            }
            SceneRecord previous = loadingScene;
            loadingScene = record;
            deferActivation++;
            try
            {
                if (createRoots != null)
                {
                    createRoots();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                deferActivation--;
                loadingScene = previous;
            }
            record.isLoaded = true;
            foreach (GameObject root in LiveGameObjects())
            {
                if (root.transform.m_Parent == null)
                {
                    RefreshActivation(root);
                }
            }
            return record;
        }

        internal static void QueueSceneLoad(string name, LoadSceneMode mode)
        {
            if (!CanLoadScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pendingSceneLoads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        internal static IEnumerable<SceneRecord> LoadedScenes
        {
            get { return loadedScenes; }
        }

        private static SceneRecord ActiveSceneOrDefault()
        {
            if (activeScene == null)
            {
                activeScene = new SceneRecord("");
                activeScene.isLoaded = true;
                loadedScenes.Add(activeScene);
            }
            return activeScene;
        }

        internal static SceneRecord SceneForNewRoot()
        {
            return loadingScene ?? ActiveSceneOrDefault();
        }

        // ---- the frame ---------------------------------------------------------------------------------

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Frame++;
            Time.Advance(FixedDeltaTime);

            foreach (AsyncOperation op in pendingOperations.ToArray())
            {
                if (op.TryComplete())
                {
                    pendingOperations.Remove(op);
                }
            }

            RunStarts();
            ForEachRunning("FixedUpdate");
            Rigidbody.Step(FixedDeltaTime);
            ForEachRunning("Update");
            Animator.StepAll();
            Coroutines.Resume(false);
            Invokes.Run();
            Movies.Advance(FixedDeltaTime);
            RunStarts();
            ForEachRunning("LateUpdate");
            Coroutines.Resume(true);
            Input.EndFrame();

            Object[] destroyed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in destroyed)
            {
                DestroyNow(obj);
            }
            Compact();

            KeyValuePair<string, LoadSceneMode>[] loads = pendingSceneLoads.ToArray();
            pendingSceneLoads.Clear();
            foreach (KeyValuePair<string, LoadSceneMode> load in loads)
            {
                LoadSceneNow(load.Key, load.Value);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        /// <summary>Steps frames until the condition holds (checked before each frame); false if maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Step();
            }
            return condition();
        }

        internal static void RequestQuit()
        {
            if (QuitRequested)
            {
                return;
            }
            QuitRequested = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.IsLiveObject)
                {
                    LifecycleMethods.Call(mb, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The application goes to the background (paused true) or comes back (false), as the OS tells
        /// Unity: every behaviour of an active object gets OnApplicationFocus and OnApplicationPause,
        /// focus lost before the pause, and on resume the pause ended before focus comes back.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (string message in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.IsLiveObject && mb.gameObject.activeInHierarchy)
                    {
                        LifecycleMethods.Call(mb, message, message == "OnApplicationPause" ? paused : !paused);
                    }
                }
            }
        }

        /// <summary>Destroys every object, forgets the loaded scenes (and the registry if asked), resets Time,
        /// and with a dataRoot points the persistent and cache folders at fresh folders under it.</summary>
        public static void Reset(string dataRoot = null, bool forgetSceneRegistry = false)
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            gameObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            pendingOperations.Clear();
            pendingSceneLoads.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Movies.Clear();
            foreach (SceneRecord s in loadedScenes)
            {
                s.isLoaded = false;
            }
            loadedScenes.Clear();
            activeScene = null;
            loadingScene = null;
            deferActivation = 0;
            if (forgetSceneRegistry)
            {
                sceneRegistry.Clear();
            }
            AssetBundle.UnloadAllBundles();
            Resources.ClearCache();
            Frame = 0;
            QuitRequested = false;
            Application.targetFrameRate = -1;
            FixedDeltaTime = 1f / 30f;
            Time.Reset();
            if (dataRoot != null)
            {
                string persistent = Path.Combine(dataRoot, "persistent");
                string cache = Path.Combine(dataRoot, "cache");
                foreach (string dir in new[] { persistent, cache })
                {
                    if (Directory.Exists(dir))
                    {
                        Directory.Delete(dir, true);
                    }
                    Directory.CreateDirectory(dir);
                }
                Application.persistentDataPath = persistent;
                Application.temporaryCachePath = cache;
            }
            PlayerPrefs.Forget();
        }

        // ---- objects -----------------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
            go.sceneRecord = SceneForNewRoot();
        }

        internal static List<GameObject> LiveGameObjects()
        {
            return gameObjects.Where(g => !g.m_Destroyed).ToList();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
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

        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
        {
            if (ReferenceEquals(go, null) || go.m_Destroyed)
            {
                throw new NullReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.isAsset)
            {
                behaviours.Add(mb);
                if (runLifecycle && deferActivation == 0 && go.activeInHierarchy)
                {
                    Activate(mb);
                }
            }
            AudioSource source = c as AudioSource;
            if (source != null && !go.isAsset && runLifecycle && deferActivation == 0 && go.activeInHierarchy)
            {
                source.Awaken();
            }
            return c;
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                LifecycleMethods.Call(mb, "Awake");
            }
            if (mb.IsLiveObject && mb.EnabledField && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                LifecycleMethods.Call(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                LifecycleMethods.Call(mb, "OnDisable");
            }
        }

        /// <summary>After an object turned active or inactive (or moved): Awake/OnEnable or OnDisable below it.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (deferActivation > 0 || ReferenceEquals(go, null) || go.isAsset || go.m_Destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                AudioSource source = c as AudioSource;
                if (source != null && active && source.IsLiveObject)
                {
                    source.Awaken();
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.IsLiveObject)
                {
                    continue;
                }
                if (active)
                {
                    Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (deferActivation > 0 || !mb.IsLiveObject || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.EnabledField)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb.IsLiveObject && mb.EnabledField && mb.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && Runs(mb))
                {
                    mb.started = true;
                    object result = LifecycleMethods.Call(mb, "Start");
                    if (result is System.Collections.IEnumerator)
                    {
                        mb.StartCoroutine((System.Collections.IEnumerator)result);
                    }
                }
            }
        }

        private static void ForEachRunning(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb))
                {
                    LifecycleMethods.Call(mb, method);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.components.ToArray())
                    {
                        if (c is MonoBehaviour && !go.isAsset)
                        {
                            Deactivate((MonoBehaviour)c);
                        }
                    }
                }
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.awoken && !mb.m_Destroyed)
                        {
                            LifecycleMethods.Call(mb, "OnDestroy");
                        }
                    }
                }
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.children.Remove(go.transform);
                }
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.components)
                    {
                        ForgetComponent(c);
                    }
                    node.m_Destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    return;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb);
                    if (mb.awoken)
                    {
                        LifecycleMethods.Call(mb, "OnDestroy");
                    }
                }
                if (!ReferenceEquals(comp.gameObject, null))
                {
                    comp.gameObject.components.Remove(comp);
                }
                ForgetComponent(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        /// <summary>Drops destroyed objects from the lists (they are skipped until then).</summary>
        private static void Compact()
        {
            gameObjects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
        }

        private static void ForgetComponent(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, into);
            }
        }

        internal static void AddOperation(AsyncOperation op)
        {
            pendingOperations.Add(op);
        }

        internal static IDisposable DeferActivation()
        {
            deferActivation++;
            return new Deferral();
        }

        private sealed class Deferral : IDisposable
        {
            private bool done;

            public void Dispose()
            {
                if (!done)
                {
                    done = true;
                    deferActivation--;
                }
            }
        }
    }
}
