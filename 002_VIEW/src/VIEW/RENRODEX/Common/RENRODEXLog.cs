/*
 * Collects every Unity log message after Init as a LogVO stamped with the local time. The newest
 * MAX_LOGS entries are kept for getLogs, and when env.remoteLogging is on each entry is also
 * queued for dequeuePending. Info, Warning and Error go out through Debug, so they return here
 * through the same handler. Each entry that is recorded dispatches MODEL_LOG_CHANGED.
 */
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Captures the Unity log once Init has run: every message becomes a LogVO kept for the log
    /// window (the last MAX_LOGS of them) and, when remote logging is on, queued until remote
    /// logging dequeues it. Each new entry dispatches MODEL_LOG_CHANGED.
    /// </summary>
    public class RENRODEXLog : IVCTLog
    {
        public const string MODEL_LOG_CHANGED = "MODEL_LOG_CHANGED";
        public const int MAX_LOGS = 1000;

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public EnvModel env { get; set; }

        private readonly List<LogVO> logs = new List<LogVO>();
        private readonly Queue<LogVO> pending = new Queue<LogVO>();
        /// <summary>
        /// Guards Init so the handler is subscribed only once; a second subscription would record
        /// every message twice.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// The longest a remote log packet may be, in characters of JSON.
        /// </summary>
        public int maxLogLength
        {
            get { return 8000; }
        }

        public string logTimeFormat
        {
            get { return "HH:mm:ss"; }
        }

        public int pendingRemaining
        {
            get { return pending.Count; }
        }

        public void Init()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            Application.logMessageReceived += OnLogMessage;
        }

        public LogVO[] getLogs()
        {
            return logs.ToArray();
        }

        /// <summary>
        /// Queue.Dequeue throws on an empty queue, so callers check pendingRemaining first.
        /// </summary>
        public LogVO dequeuePending()
        {
            return pending.Dequeue();
        }

        public void Info(string message)
        {
            Debug.Log(message);
        }

        public void Warning(string message)
        {
            Debug.LogWarning(message);
        }

        public void Error(string message)
        {
            Debug.LogError(message);
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            // Plain Log messages, and any type not listed below, stay at INFO.
            LogVO.ErrorLevel level = LogVO.ErrorLevel.INFO;
            string message = condition;
            switch (type)
            {
                case LogType.Warning:
                    level = LogVO.ErrorLevel.WARNING;
                    break;
                case LogType.Error:
                case LogType.Assert:
                case LogType.Exception:
                    level = LogVO.ErrorLevel.ERROR;
                    // Only error-level entries get the stack trace, appended on a new line after
                    // the message; warnings and info keep just the message.
                    if (!string.IsNullOrEmpty(stackTrace))
                    {
                        message = condition + "\n" + stackTrace;
                    }
                    break;
            }

            // With the "HH:mm:ss" format, a message logged at 2:03:07 pm is stamped "14:03:07".
            LogVO vo = new LogVO(message, level, DateTime.Now.ToString(logTimeFormat));
            logs.Add(vo);
            // Adding the 1001st entry drops the oldest, so at most MAX_LOGS entries are kept.
            if (logs.Count > MAX_LOGS)
            {
                logs.RemoveAt(0);
            }
            // If env was not injected, remote logging counts as off and nothing is queued.
            if (env != null && env.remoteLogging)
            {
                pending.Enqueue(vo);
            }
            dispatcher.Dispatch(MODEL_LOG_CHANGED);
        }
    }
}
