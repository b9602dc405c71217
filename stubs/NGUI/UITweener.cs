// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from 'from' to 'to' over 'duration' seconds (after 'delay') in Update while
/// enabled; at the end it stops and runs onFinished (with UITweener.current set to it).
/// Playing in reverse goes from 'to' back to 'from'.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>The tweener whose onFinished is running.</summary>
    public static UITweener current;

    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted = false;
    private float mDelayLeft = 0f;
    private float mFactor = 0f;
    private float mDirection = 1f;

    protected virtual void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        float dt = Time.deltaTime;
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        float step = duration > 0f ? dt / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        bool finished = (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f);
        Sample(mFactor, finished);
        if (finished)
        {
            enabled = false;
            UITweener before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
            }
            finally
            {
                current = before;
            }
        }
    }

    /// <summary>Sets the value at factor (0: from, 1: to).</summary>
    private void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /// <summary>Plays towards 'to' from where the tween is.</summary>
    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>Plays back towards 'from' from where the tween is.</summary>
    public void PlayReverse()
    {
        Play(false);
    }

    private void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction (delay included), showing that value.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
}

/// <summary>
/// Tweens the local position.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

/// <summary>
/// Tweens the alpha of the widget or panel on its object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float a = Mathf.Lerp(from, to, factor);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.alpha = a;
            return;
        }
        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            p.alpha = a;
        }
    }
}

/// <summary>
/// Tweens position, rotation and scale from one transform's to another's.
/// </summary>
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (from == null || to == null)
        {
            return;
        }
        Transform t = transform;
        t.position = from.position * (1f - factor) + to.position * factor;
        t.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
        t.localScale = from.localScale * (1f - factor) + to.localScale * factor;
    }
}
