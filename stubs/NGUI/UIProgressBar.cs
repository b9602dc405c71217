// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bar filled from 0 to 1: keeps its value (snapped to numberOfSteps when set) and runs
/// onChange when it changes.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
    }

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public FillDirection fillDirection = FillDirection.LeftToRight;

    /// <summary>0 or 1: any value; more: the value is one of that many evenly spaced steps.</summary>
    public int numberOfSteps = 0;

    private float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before != this.value)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }
}

/// <summary>
/// A progress bar the player drags.
/// </summary>
public class UISlider : UIProgressBar
{
}

/// <summary>
/// The bar beside a scroll view; its value is the scroll position from 0 to 1.
/// </summary>
public class UIScrollBar : UISlider
{
}
