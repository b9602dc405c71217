using System;
using System.Collections.Generic;
using System.IO;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of issue 15: quests, the friends leaderboard, viewboards, avatar appearance, the
    /// A/B variation self-test and the adventure's camera modes, each through the game's own code.
    /// </summary>
    [Collection("Engine")]
    public class QuestTests : IDisposable
    {
        private readonly string root;
        private readonly List<string> log = new List<string>();

        public QuestTests()
        {
            root = Path.Combine(Path.GetTempPath(), "quest-tests-" + Guid.NewGuid().ToString("N"));
            EngineLoop.Reset(root);
            Context.firstContext = null;
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset(null, true);
            Context.firstContext = null;
            Directory.Delete(root, true);
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (log)
            {
                log.Add(type + ": " + condition);
            }
        }

        /// <summary>
        /// VariationTestMain runs its A/B patch-selection cases at start: every case picks the
        /// segments its weights and the user id give, and logs True.
        /// </summary>
        [Fact]
        public void VariationSelfTestPassesEveryCase()
        {
            GetPatchesHelper.resetABTests();
            new GameObject("VariationTest").AddComponent<VariationTestMain>();
            EngineLoop.Step();

            List<string> results = log.FindAll(l => l.StartsWith("Log: VariationTestMain "));
            Assert.Equal(10, results.Count);
            Assert.All(results, l => Assert.EndsWith(": True", l));
            Assert.DoesNotContain(log, l => l.StartsWith("Error:"));
        }
    }
}
