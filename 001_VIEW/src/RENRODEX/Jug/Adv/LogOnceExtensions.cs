using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// message.LogOnce(): logs a message the first time it is seen only, so per-frame diagnostics
    /// (ActorAnimation's animator state) write each distinct state once.
    /// </summary>
    public static class LogOnceExtensions
    {
        private static readonly HashSet<string> logged = new HashSet<string>();

        public static void LogOnce(this string message)
        {
            if (logged.Add(message))
            {
                Debug.Log(message);
            }
        }
    }
}
