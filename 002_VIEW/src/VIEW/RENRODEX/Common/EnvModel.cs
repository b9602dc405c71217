using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// The environment the game runs in: hosts, platform folder, analytics keys and the feature
    /// flags the code reads. The values come from the settings file that ships with the game
    /// (the TextAsset "env" in Resources, a JSON object whose member names are the field names
    /// below). The same text is loaded into Globals under "env", where the code reads the flags it
    /// looks up by key (env.UseCache, env.auth_url, ...). The device and session ids are this
    /// device's unless the file names them; numTimesPlayed counts the launches on this device.
    /// </summary>
    public class EnvModel
    {
        public const string SETTINGS_RESOURCE = "env";
        public const string TIMES_PLAYED_KEY = "numTimesPlayed";

        public static EnvModel instance;

        // Name of the environment ("dev" skips store reporting) and the label used to match A/B
        // test segments.
        public string name;
        public string label;

        // Every relative download is host + "/" + platform + "/" + path (or host + checksum).
        public string host;
        public string platform;
        public string updateURL;
        public string reviewDivertURL;
        // Where a partner's logo, loading image and label are served: partnerHost + name + "/logo.png".
        public string partnerHost;

        public bool useAnalytics;
        public string GATrackingID;
        public string lyksKey;
        public string installer;
        public string Language;
        public bool suppressMixpanel;

        public string user_id;
        public string deviceID;
        public string sessionID;
        public string PushNotificationDeviceToken;
        public long numTimesPlayed;

        public List<string> mainPatches;

        public bool remoteLogging;
        public string remoteLoggingURL;
        public double remoteLoggingInterval;
        public int maxLogSize;

        public bool showVersion;
        public bool showDate;
        public bool showCommit;
        public bool showStats;
        public bool showLoadingItems;
        public bool checkLatestVersion;

        // QA tools allowed from the start, or unlocked by typing qaPassword (none: never).
        public bool allowQATools;
        public string qaPassword;

        public bool isAdventureTest;
        public bool RunAutoBot;

        public string audioFileExtension;
        public string faceAnimFileExtension;
        public bool precacheAudio;
        public bool precacheFaceAnimations;
        public bool precacheLevelArt;
        public bool useSourceSpreadsheets;
        public bool useUnityCaching;
        public bool androidMarketItems;
        public int screenTimeOutSeconds;

        public EnvModel()
        {
            TextAsset settings = Resources.Load<TextAsset>(SETTINGS_RESOURCE);
            if (settings != null)
            {
                JsonConvert.PopulateObject(settings.text, this);
                GlobalsJSONX.LoadJSON(Globals.Instance, "env", settings.text);
            }
            else
            {
                Debug.LogError("Missing environment settings: Resources/" + SETTINGS_RESOURCE);
            }

            if (string.IsNullOrEmpty(deviceID))
            {
                deviceID = SystemInfo.deviceUniqueIdentifier;
            }
            if (string.IsNullOrEmpty(user_id))
            {
                user_id = deviceID;
            }
            if (string.IsNullOrEmpty(sessionID))
            {
                sessionID = Guid.NewGuid().ToString("N");
            }

            numTimesPlayed = PlayerPrefs.GetInt(TIMES_PLAYED_KEY, 0) + 1;
            PlayerPrefs.SetInt(TIMES_PLAYED_KEY, (int)numTimesPlayed);

            instance = this;
        }
    }
}
