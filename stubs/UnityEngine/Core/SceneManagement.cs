// Stand-in for the Unity engine (UnityEngine.SceneManagement): a plain version that lets the game's
// code run. Scenes come from the registry the player fills (EngineLoop.RegisterScene).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A loaded scene: its name and whether it is still loaded; roots are the objects that point at it.</summary>
    internal sealed class SceneRecord
    {
        internal static readonly SceneRecord DontDestroyOnLoad = new SceneRecord("DontDestroyOnLoad") { isLoaded = true };
        private static int nextHandle = 1;

        internal readonly string name;
        internal readonly int handle;
        internal bool isLoaded;

        internal SceneRecord(string name)
        {
            this.name = name;
            handle = nextHandle++;
        }

        internal GameObject[] Roots()
        {
            return EngineLoop.LiveGameObjects().Where(g => g.transform.m_Parent == null && g.sceneRecord == this).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly SceneRecord record;

        internal Scene(SceneRecord record)
        {
            this.record = record;
        }

        public GameObject[] GetRootGameObjects()
        {
            if (record == null || !record.isLoaded)
            {
                throw new System.ArgumentException("The scene is invalid or not loaded.");
            }
            return record.Roots();
        }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.QueueSceneLoad(sceneName, mode);
        }

        /// <summary>Loads the scene on a later frame; null (and an error) for a scene that cannot be loaded.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!EngineLoop.CanLoadScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            return new AsyncOperation(() => EngineLoop.LoadSceneNow(sceneName, mode));
        }

        /// <summary>A loaded scene of that name, or an invalid Scene.</summary>
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneRecord r in EngineLoop.LoadedScenes)
            {
                if (r.isLoaded && r.name == name)
                {
                    return new Scene(r);
                }
            }
            return new Scene(null);
        }
    }
}
