/*
 * Periodically batches pending log entries as JSON and hands the batches to a RemoteLogWWWHandler
 * for upload, but only when remote logging is enabled. Execute forwards the error service's RETRY
 * and FAIL events to the handler and registers SendLogs with the timer at the configured interval.
 * It then retains the command so it outlives the dispatch. Each SendLogs call drains the log queue
 * into packets whose summed JSON length stays within log.maxLogLength.
 */
using strange.extensions.command.impl;
using UnityEngine;
using System.Collections.Generic;
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common {
    public class RemoteLogSetup : strange.extensions.command.impl.EventCommand {
        private RemoteLogWWWHandler logSender;
        private int packetNum = 0;
        private String idFormat = "yyMMdd";

        [Inject]
        public IVCTModel model { get; set; }
        [Inject]
        public IEventTimerService timer { get; set; }
        [Inject]
        public IVCTLog log { get; set; }
        [Inject]
        public EnvModel env { get; set; }
        [Inject]
		public IVersionService version { get; set; }
        [Inject]
        public IErrorHandlingService errorService { get; set; }
        [Inject(AnalyticsServiceType.GOOGLE)]
        public IAnalyticsService analyticsG { get; set; }

        public override void Execute() {
            if(env.remoteLogging) {
                errorService.dispatcher.AddListener("RETRY", OnErrorRetry);
                errorService.dispatcher.AddListener("FAIL", OnErrorFail);
                logSender = new RemoteLogWWWHandler(model.root, errorService, analyticsG);
                timer.Add(new EventDelegate.Callback(SendLogs), env.remoteLoggingInterval, env.remoteLoggingInterval);
                // Retain keeps the command alive after Execute returns, so later timer ticks still
                // reach SendLogs and the handler.
                Retain();
            }
        }

        private void OnErrorRetry(IEvent evt) {
            logSender.OnErrorRetry(evt);
        }

        private void OnErrorFail(IEvent evt) {
            logSender.OnErrorFail(evt);
        }

        public void SendLogs() {
            // Any exception during batching or sending is swallowed, so a failure does not leave
            // the timer callback.
            try {
                if(log.pendingRemaining > 0) {
                    List<string> msgList = new List<string>();
                    int currentLength = 0;
                    while(log.pendingRemaining > 0) {
                        LogVO vo = log.dequeuePending();
                        string msgJSON = vo.ToJSONString();
                        currentLength += msgJSON.Length;
                        // When this message would push the batch past maxLogLength, the batch so
                        // far is sent first. For example, with a maximum of 100 and 70 characters
                        // queued, a 40-character message flushes those 70 and starts the new batch
                        // at 40.
                        if(currentLength > log.maxLogLength) {
                            // A message that alone exceeds the limit cannot fit any packet, so it
                            // is dropped and the counter is reset.
                            if(msgList.Count == 0) {
                                Debug.LogError("Log message exceeds maximum request size. dropping it...");
                                currentLength = 0;
                                continue;
                            } else {
                                // A packet ID joins an incrementing counter, the date as yyMMdd
                                // and the session ID, so packets in one session differ by counter.
                                String packetID = "log " + packetNum++ + DateTime.Now.ToString(idFormat) + env.sessionID;
                                logSender.SetupMessage(env.remoteLoggingURL, msgList, env.sessionID, packetID, env.platform, version.Version, version.Commit);
                                msgList.Clear();
                                currentLength = msgJSON.Length;
                            }
                        }
                        msgList.Add(msgJSON);
                    }
                    // Send remaining
                    String packetID2 = "log " + packetNum++ + DateTime.Now.ToString(idFormat) + env.sessionID;
                    // Sends what the loop left over; the list is empty here if the final dequeued
                    // message was one of the dropped ones.
                    logSender.SetupMessage(env.remoteLoggingURL, msgList, env.sessionID, packetID2, env.platform, version.Version, version.Commit);
                }
            } catch {}
        }
    }
}
