// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A callback kept in a list (a button's onClick, a tween's onFinished...): either a plain
/// Callback, or a method of a target found by name, with parameters filled by position.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>
    /// One argument of a delegate made from a method name; its value is set by the caller.
    /// </summary>
    public class Parameter
    {
        public object value;
    }

    private Callback mCallback;
    private object mTarget;
    private MethodInfo mMethod;
    private Parameter[] mParameters;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        if (target != null && !string.IsNullOrEmpty(methodName))
        {
            for (Type t = target.GetType(); t != null && mMethod == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName)
                    {
                        mMethod = m;
                        break;
                    }
                }
            }
        }
        if (mMethod != null)
        {
            ParameterInfo[] infos = mMethod.GetParameters();
            mParameters = new Parameter[infos.Length];
            for (int i = 0; i < infos.Length; ++i)
            {
                mParameters[i] = new Parameter();
            }
        }
        else
        {
            mParameters = new Parameter[0];
        }
    }

    /// <summary>The arguments passed by position to the named method.</summary>
    public Parameter[] parameters
    {
        get { return mParameters ?? (mParameters = new Parameter[0]); }
    }

    /// <summary>Runs the callback or the named method; false when there is nothing to run.</summary>
    private bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mMethod != null)
        {
            object[] args = new object[mParameters.Length];
            for (int i = 0; i < args.Length; ++i)
            {
                args[i] = mParameters[i].value;
            }
            try
            {
                mMethod.Invoke(mMethod.IsStatic ? null : mTarget, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
        return false;
    }

    private bool Matches(Callback callback)
    {
        if (mCallback != null)
        {
            return mCallback.Equals(callback);
        }
        return callback != null && mMethod != null && ReferenceEquals(callback.Target, mTarget) && callback.Method == mMethod;
    }

    /// <summary>Runs every delegate of the list in order (on a copy, so a callback may change the list).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Matches(callback))
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>Replaces whatever the list holds with the one callback.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
}
