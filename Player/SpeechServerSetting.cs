using System;
using Newtonsoft.Json.Linq;
using SpeechServer;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace Player
{
    /// <summary>
    /// The speech server setting: when the settings (Resources env) ask for the stand-in speech
    /// server ("voiceServerStandIn": true), the player starts it on a free loopback port, and the
    /// settings' server list (env.voiceServer) names it once the game has read them. Its
    /// results go to the log.
    /// </summary>
    public static class SpeechServerSetting
    {
        private static StandInSpeechServer server;

        public static void Apply()
        {
            TextAsset env = Resources.Load<TextAsset>("env");
            if (env == null || JObject.Parse(env.text).Value<bool?>("voiceServerStandIn") != true)
            {
                return;
            }
            server = StandInSpeechServer.Start();
            server.Answered += line => Console.WriteLine("Speech server: " + line);
            Console.WriteLine("Speech server: the stand-in listens at " + server.Url);
            Globals.Instance.AddListener<string>("env.voiceServer", PointAtStandIn, true);
        }

        /// <summary>
        /// The listed servers stay (none answers here), and the stand-in follows them at the path of
        /// the first, so the game's pick (Cobalt.Pick) finds the live one.
        /// </summary>
        private static void PointAtStandIn(string servers)
        {
            if (string.IsNullOrEmpty(servers))
            {
                Globals.Instance.Set("env.voiceServer", server.Url);
            }
            else if (!servers.Contains(server.Url))
            {
                string path = new Uri(servers.Split(' ', StringSplitOptions.RemoveEmptyEntries)[0]).AbsolutePath.TrimEnd('/');
                Globals.Instance.Set("env.voiceServer", servers + " " + server.Url + path);
            }
        }
    }
}
