// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// What a coroutine can yield: WaitForSeconds, WaitForEndOfFrame, a Coroutine, an AsyncOperation.
using System;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>The handle StartCoroutine gives; yielding it waits until that coroutine ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;

        internal Coroutine()
        {
        }
    }

    /// <summary>Work that finishes on a later frame (scene loads, bundle requests).</summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly Action work;
        private readonly int readyFrame;
        private bool m_IsDone;

        internal AsyncOperation(Action work)
        {
            this.work = work;
            readyFrame = EngineLoop.Frame + 1;
            EngineLoop.AddOperation(this);
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        /// <summary>Called by the loop each frame; does the work and is done from the frame after the request.</summary>
        internal bool TryComplete()
        {
            if (m_IsDone)
            {
                return true;
            }
            if (EngineLoop.Frame < readyFrame)
            {
                return false;
            }
            m_IsDone = true;
            if (work != null)
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return true;
        }
    }
}
