// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// The parts behind MonoBehaviour: message methods found by name (public or private, inherited too)
// and called by reflection, coroutines and Invoke calls. A script's exception is logged, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class LifecycleMethods
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        /// <summary>The method of that name taking that many parameters, on the type or its bases up to MonoBehaviour.</summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + parameterCount;
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message method if the script has one; returns what it returned.</summary>
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            return Invoke(mb, m, null);
        }

        /// <summary>Calls a one-parameter message method (such as OnApplicationPause(bool)) if the script has one.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, 1);
            if (m != null)
            {
                Invoke(mb, m, new object[] { arg });
            }
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }

    /// <summary>The running coroutines of every script, resumed by the loop.</summary>
    internal static class Coroutines
    {
        internal sealed class State
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitingOn;
            public int yieldFrame;
            public float resumeAt;
            public bool done;
        }

        private static readonly List<State> running = new List<State>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.IsLiveObject || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            State s = new State { owner = owner, handle = new Coroutine() };
            s.stack.Push(routine);
            running.Add(s);
            Advance(s);
            return s.handle;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (State s in running.ToArray())
            {
                if (ReferenceEquals(s.owner, owner) && !s.done)
                {
                    Finish(s);
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }

        private static void Finish(State s)
        {
            s.done = true;
            s.handle.done = true;
            running.Remove(s);
        }

        /// <summary>Resumes the coroutines whose wait is over: after Update (endOfFrame false) or at the frame's end.</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (State s in running.ToArray())
            {
                if (s.done)
                {
                    continue;
                }
                if (!s.owner.IsLiveObject)
                {
                    Finish(s);
                    continue;
                }
                if (Ready(s, endOfFrame))
                {
                    Advance(s);
                }
            }
        }

        private static bool Ready(State s, bool endOfFrame)
        {
            object w = s.waitingOn;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= s.resumeAt;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            if (w is WWW)
            {
                return ((WWW)w).isDone;
            }
            return s.yieldFrame < EngineLoop.Frame;
        }

        /// <summary>Runs the coroutine up to its next yield; a yielded IEnumerator runs nested at once.</summary>
        private static void Advance(State s)
        {
            s.waitingOn = null;
            while (!s.done)
            {
                IEnumerator top = s.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(s);
                    return;
                }
                if (s.done)
                {
                    return;
                }
                if (!moved)
                {
                    s.stack.Pop();
                    if (s.stack.Count == 0)
                    {
                        Finish(s);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    s.stack.Push((IEnumerator)current);
                    continue;
                }
                s.waitingOn = current;
                s.yieldFrame = EngineLoop.Frame;
                if (current is WaitForSeconds)
                {
                    s.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
        }
    }

    /// <summary>Pending MonoBehaviour.Invoke calls, run on scaled time.</summary>
    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time)
        {
            entries.Add(new Entry { owner = owner, method = method, at = Time.time + time });
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner));
        }

        internal static void Clear()
        {
            entries.Clear();
        }

        internal static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!entries.Contains(e) || Time.time < e.at)
                {
                    continue;
                }
                entries.Remove(e);
                if (!e.owner.IsLiveObject)
                {
                    continue;
                }
                MethodInfo m = LifecycleMethods.Find(e.owner.GetType(), e.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                LifecycleMethods.Call(e.owner, e.method);
            }
        }
    }
}
