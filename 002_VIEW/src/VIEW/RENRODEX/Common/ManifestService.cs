using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Downloads the asset manifest from the environment's host once injected, and then maps a
    /// manifest key ("/platform/path") to the checksummed path the asset is stored under.
    ///
    /// On the host, "/platform/version.json" ({manifest, player, file}) names the manifest file
    /// (manifest.json when file is empty), the data version and the newest player version; the
    /// manifest ({file, folder, files}) maps each key to a checksum, stored under folder. A
    /// player version other than this build's suggests an update, and forces it when its major
    /// number (the part before the first '.') differs from this build's. A failed download sets
    /// ConnectionFailure until Retry. Each change of state dispatches its ManifestServiceEvents
    /// name.
    /// </summary>
    public class ManifestService : IManifestService
    {
        public const string VERSION_FILE = "version.json";
        public const string DEFAULT_MANIFEST_FILE = "manifest.json";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public EnvModel env { get; set; }

        [Inject]
        public IVersionService versionService { get; set; }

        private Dictionary<string, string> files = new Dictionary<string, string>();
        private string folder;
        private bool ready;
        private bool connectionFailure;
        private bool forceUpdate;
        private bool suggestUpdate;
        private bool loading;
        private Downloader runner;

        [PostConstruct]
        public void PostConstruct()
        {
            Load();
        }

        public bool Ready
        {
            get { return ready; }
        }

        public bool ConnectionFailure
        {
            get { return connectionFailure; }
        }

        public bool ForceUpdate
        {
            get { return forceUpdate; }
        }

        public bool SuggestUpdate
        {
            get { return suggestUpdate; }
        }

        /// <summary>
        /// The path of the named asset on the host ("/folder/checksum"), or null when the manifest
        /// does not list it.
        /// </summary>
        public string Get(string name)
        {
            string checksum;
            if (name == null || !files.TryGetValue(name, out checksum) || string.IsNullOrEmpty(checksum))
            {
                return null;
            }
            if (string.IsNullOrEmpty(folder))
            {
                return "/" + checksum;
            }
            return "/" + folder.Trim('/') + "/" + checksum;
        }

        public void Retry()
        {
            if (!ready && !loading)
            {
                Load();
            }
        }

        private void Load()
        {
            if (runner == null)
            {
                GameObject holder = new GameObject("ManifestService");
                runner = holder.AddComponent<Downloader>();
                GameObject.DontDestroyOnLoad(holder);
            }
            loading = true;
            SetConnectionFailure(false);
            runner.StartCoroutine(LoadManifest());
        }

        private IEnumerator LoadManifest()
        {
            string platformUrl = env.host + "/" + env.platform + "/";

            WWW versionRequest = new WWW(platformUrl + VERSION_FILE);
            yield return versionRequest;
            ManifestVersionJSON version = Parse<ManifestVersionJSON>(versionRequest);
            if (version == null)
            {
                yield break;
            }

            string manifestFile = string.IsNullOrEmpty(version.file) ? DEFAULT_MANIFEST_FILE : version.file;
            WWW manifestRequest = new WWW(platformUrl + manifestFile);
            yield return manifestRequest;
            ManifestEntryJSON manifest = Parse<ManifestEntryJSON>(manifestRequest);
            if (manifest == null)
            {
                yield break;
            }

            files = manifest.files ?? new Dictionary<string, string>();
            folder = manifest.folder;
            if (!string.IsNullOrEmpty(version.manifest))
            {
                versionService.DataVersion = version.manifest;
            }
            loading = false;

            bool newerPlayer = !string.IsNullOrEmpty(version.player) && version.player.Trim() != versionService.Version;
            bool newerMajor = newerPlayer && version.player.Trim().Split('.')[0] != versionService.Version.Split('.')[0];
            if (newerMajor != forceUpdate)
            {
                forceUpdate = newerMajor;
                dispatcher.Dispatch(ManifestServiceEvents.FORCE_UPDATE_CHANGED);
            }
            if (newerPlayer != suggestUpdate)
            {
                suggestUpdate = newerPlayer;
                dispatcher.Dispatch(ManifestServiceEvents.SUGGEST_UPDATE_CHANGED);
            }
            ready = true;
            dispatcher.Dispatch(ManifestServiceEvents.READY_CHANGED);
        }

        /// <summary>
        /// A failed download or unreadable JSON ends the load as a connection failure (null).
        /// </summary>
        private T Parse<T>(WWW request) where T : class
        {
            T result = null;
            if (string.IsNullOrEmpty(request.error))
            {
                try
                {
                    result = JsonConvert.DeserializeObject<T>(request.text);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (result == null)
            {
                Debug.LogError("Manifest download failed: " + request.url + " " + request.error);
                loading = false;
                SetConnectionFailure(true);
            }
            return result;
        }

        private void SetConnectionFailure(bool failure)
        {
            if (connectionFailure != failure)
            {
                connectionFailure = failure;
                dispatcher.Dispatch(ManifestServiceEvents.CONNECTION_FAILURE_CHANGED);
            }
        }
    }
}
