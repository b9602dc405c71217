using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Tests
{
    public static class Frames
    {
        /// <summary>
        /// Runs frames until the condition holds; downloads finish on other threads, so frames are
        /// spread over up to the given seconds.
        /// </summary>
        public static bool RunFor(Func<bool> condition, double seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.Step();
                Thread.Sleep(1);
            }
            return condition();
        }
    }
}
