using System;
using System.Globalization;
using System.IO;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The player's save on this device: named values kept in save.json in a folder (main uses
    /// Application.persistentDataPath), written by update or saveImmediate after a change, and read
    /// back by the next instance on the same folder. A remote strategy (iCloud, Google Play) may
    /// copy the save to and from the cloud; the newer of the two saves wins.
    /// </summary>
    public class PersistenceModel
    {
        public const string REMOTE_READY = "REMOTE_READY";
        public const string REMOTE_LOAD_COMPLETE = "REMOTE_LOAD_COMPLETE";
        public const string REMOTE_SAVE_COMPLETE = "REMOTE_SAVE_COMPLETE";
        public const string REMOTE_FAIL = "REMOTE_FAIL";
        /// <summary>
        /// Saved flag: sync with the remote strategy from start-up.
        /// </summary>
        public const string REMOTE_SYNC_ON_LOGIN = "REMOTE_SYNC_ON_LOGIN";

        private const string FILE_NAME = "save.json";

        private static PersistenceModel _main;

        public static PersistenceModel main
        {
            get
            {
                if (_main == null)
                {
                    _main = new PersistenceModel(Application.persistentDataPath);
                }
                return _main;
            }
        }

        private readonly string file;
        private SaveStateObject state = new SaveStateObject();
        private bool dirty;
        private IPersistenceStrategy remoteStrategy;
        private bool _remoteReady;

        /// <summary>
        /// Raised when the whole save was replaced (reset, a full state set, a newer remote save),
        /// so holders of saved values can read them again.
        /// </summary>
        internal event Action StateReplaced;

        public PersistenceModel(string folder)
        {
            dispatcher = new EventDispatcher();
            file = Path.Combine(folder, FILE_NAME);
            if (File.Exists(file))
            {
                state.ReadBigString(File.ReadAllText(file));
            }
        }

        public IEventDispatcher dispatcher { get; private set; }

        /// <summary>
        /// Everything is open and free: locked steps can be chosen and activities cost no energy.
        /// </summary>
        public bool no_locks { get; set; }

        /// <summary>
        /// Whether the remote save has been read, or will never be; setting it true announces
        /// REMOTE_READY.
        /// </summary>
        public bool remoteReady
        {
            get { return _remoteReady; }
            set
            {
                _remoteReady = value;
                if (value)
                {
                    dispatcher.Dispatch(REMOTE_READY);
                }
            }
        }

        /// <summary>
        /// Starts the session's use of the save; with noLocks everything is unlocked (adventure
        /// test runs).
        /// </summary>
        public void kickOff(bool noLocks)
        {
            no_locks = noLocks;
        }

        /// <summary>
        /// Called on a timer: writes the save if anything changed since the last write.
        /// </summary>
        public void update()
        {
            if (dirty)
            {
                saveImmediate();
            }
        }

        public void saveImmediate()
        {
            string folder = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string temp = file + ".tmp";
            File.WriteAllText(temp, state.GetBigString());
            File.Copy(temp, file, true);
            File.Delete(temp);
            dirty = false;
        }

        public bool hasValue(string key)
        {
            return state.values.ContainsKey(key);
        }

        public void clearValue(string key)
        {
            if (state.values.Remove(key))
            {
                Changed();
            }
        }

        /// <summary>
        /// A missing key reads as null.
        /// </summary>
        public string getString(string key)
        {
            string value;
            return state.values.TryGetValue(key, out value) ? value : null;
        }

        public void setString(string key, string value)
        {
            state.values[key] = value;
            Changed();
        }

        /// <summary>
        /// A missing or unreadable value reads as false.
        /// </summary>
        public bool getBool(string key)
        {
            bool value;
            return bool.TryParse(getString(key), out value) && value;
        }

        public void setBool(string key, bool value)
        {
            setString(key, value ? bool.TrueString : bool.FalseString);
        }

        /// <summary>
        /// A missing or unreadable value reads as 0.
        /// </summary>
        public int getInt(string key)
        {
            int value;
            return int.TryParse(getString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public void setInt(string key, int value)
        {
            setString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Forgets every saved value (written at the next update or saveImmediate).
        /// </summary>
        public void reset()
        {
            state.values.Clear();
            Changed();
            Replaced();
        }

        public string getFullStateString()
        {
            return state.GetBigString();
        }

        /// <summary>
        /// Replaces the whole save with one taken earlier from getFullStateString.
        /// </summary>
        public void setFullStateString(string bigString)
        {
            state.ReadBigString(bigString);
            Changed();
            Replaced();
        }

        public void setRemoteStrategy(IPersistenceStrategy strategy)
        {
            remoteStrategy = strategy;
        }

        /// <summary>
        /// Without a strategy there is no remote save to wait for, so the remote counts as ready.
        /// </summary>
        public void startRemoteStrategy()
        {
            if (remoteStrategy == null)
            {
                remoteReady = true;
                return;
            }
            remoteStrategy.Start();
        }

        public void RemotePush()
        {
            if (remoteStrategy != null)
            {
                remoteStrategy.Push(state.Copy());
            }
        }

        public void RemotePull()
        {
            if (remoteStrategy != null)
            {
                remoteStrategy.Pull();
            }
        }

        /// <summary>
        /// The strategy hands over the save it read. It replaces the local one only when it was
        /// changed later; an empty or older remote save leaves the local one as it is.
        /// </summary>
        public void SetRemoteData(SaveStateObject remote)
        {
            if (remote != null && remote.timeStamp > state.timeStamp)
            {
                state = remote.Copy();
                saveImmediate();
                Replaced();
            }
            dispatcher.Dispatch(REMOTE_LOAD_COMPLETE);
        }

        public void setRemoteFailure()
        {
            dispatcher.Dispatch(REMOTE_FAIL);
        }

        public void setSaveComplete()
        {
            dispatcher.Dispatch(REMOTE_SAVE_COMPLETE);
        }

        public string GetRemoteStatus()
        {
            if (remoteStrategy == null)
            {
                return "No remote save";
            }
            return remoteStrategy.GetStatus();
        }

        private void Changed()
        {
            state.AddTimeStamp();
            dirty = true;
        }

        private void Replaced()
        {
            if (StateReplaced != null)
            {
                StateReplaced();
            }
        }
    }
}
