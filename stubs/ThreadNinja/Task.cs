// Stand-in for Thread Ninja (CielaSpike.Task): runs a coroutine's parts after Ninja.JumpBack on a worker thread and its parts after Ninja.JumpToUnity on the frame loop.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CielaSpike
{
    /// <summary>
    /// Wraps the game's coroutine. The engine's coroutine runner calls MoveNext once a frame; while
    /// the worker runs its part, each frame only waits.
    /// </summary>
    public class Task : IEnumerator
    {
        private readonly IEnumerator routine;
        private volatile bool inBackground;
        private object current;

        public Task(IEnumerator routine)
        {
            this.routine = routine;
            State = TaskState.Init;
        }

        public TaskState State { get; private set; }

        public object Current
        {
            get { return current; }
        }

        public bool MoveNext()
        {
            current = null;
            if (inBackground)
            {
                return true;
            }
            if (State != TaskState.Init && State != TaskState.Running)
            {
                return false;
            }

            State = TaskState.Running;
            while (Step())
            {
                object yielded = routine.Current;
                if (yielded == Ninja.JumpToUnity)
                {
                    continue;
                }
                if (yielded == Ninja.JumpBack)
                {
                    inBackground = true;
                    ThreadPool.QueueUserWorkItem(RunInBackground);
                    return true;
                }
                current = yielded;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs on the worker until the coroutine jumps back to the frame loop or ends.
        /// </summary>
        private void RunInBackground(object unused)
        {
            while (Step())
            {
                if (routine.Current == Ninja.JumpToUnity)
                {
                    break;
                }
            }
            inBackground = false;
        }

        /// <summary>
        /// Advances the coroutine one step; false when it has ended or failed.
        /// </summary>
        private bool Step()
        {
            try
            {
                if (routine.MoveNext())
                {
                    return true;
                }
                State = TaskState.Done;
            }
            catch (Exception e)
            {
                State = TaskState.Error;
                Debug.LogException(e);
            }
            return false;
        }
    }
}
