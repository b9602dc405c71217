using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Keeps the latest engine log lines with the time since the monitor started, so a load that
    /// runs too long can be reported with what happened meanwhile.
    /// </summary>
    public class LoadMonitor
    {
        private const int MAX_LINES = 200;

        public static readonly LoadMonitor main = new LoadMonitor();

        private readonly DateTime started = DateTime.UtcNow;
        private readonly Queue<string> lines = new Queue<string>();

        private LoadMonitor()
        {
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            lines.Enqueue(string.Format("{0:F1}s {1}: {2}", (DateTime.UtcNow - started).TotalSeconds, type, condition));
            if (lines.Count > MAX_LINES)
            {
                lines.Dequeue();
            }
        }

        public string getLog()
        {
            StringBuilder log = new StringBuilder();
            foreach (string line in lines)
            {
                log.AppendLine(line);
            }
            return log.ToString();
        }
    }
}
