using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The engine's part and no more: registers the scenes, loads the first one, steps frames in
    /// real time and hands each line read from standard input to the game's console as typed
    /// input. The game's log goes to standard output. Ends on Application.Quit, or at the end of
    /// input once the frames still pending have run a little.
    /// </summary>
    public static class Program
    {
        private const int FRAMES_AFTER_INPUT = 90;

        public static int Main(string[] args)
        {
            Scenes.Prepare();
            Scenes.RegisterAll();
            SpeechServerSetting.Apply();

            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            bool endOfInput = false;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                endOfInput = true;
            });
            reader.IsBackground = true;
            reader.Start();

            // A scene named on the command line starts in place of the first (AdventureTest: the
            // adventure test harness).
            EngineLoop.LoadScene(args.Length > 0 ? args[0] : Scenes.FIRST);
            int framesAfterInput = 0;
            int framesWaiting = 0;
            Stopwatch clock = Stopwatch.StartNew();
            double due = 0;
            while (!EngineLoop.QuitRequested)
            {
                string line;
                if (lines.TryPeek(out line) && Scenes.Type(line))
                {
                    lines.TryDequeue(out line);
                    framesWaiting = 0;
                }
                EngineLoop.Step();
                Scenes.ReleaseKeys();
                // Lines wait for the console to be there; at the end of input a few seconds run
                // for what they started (or, with lines left, for a console that stops taking them).
                if (endOfInput)
                {
                    if (lines.IsEmpty)
                    {
                        framesAfterInput++;
                    }
                    else
                    {
                        framesWaiting++;
                    }
                    if (framesAfterInput >= FRAMES_AFTER_INPUT || framesWaiting >= 10 * FRAMES_AFTER_INPUT)
                    {
                        break;
                    }
                }
                // One frame per time step of the clock (which the frame rate sets), as a device
                // would show them.
                due += EngineLoop.FixedDeltaTime * 1000;
                int wait = (int)(due - clock.ElapsedMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
            return 0;
        }
    }
}
