// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A checkbox or tab: keeps its value, a click flips it, and a change runs onChange.
/// </summary>
public class UIToggle : MonoBehaviour
{
    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mValue = false;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (value != mValue)
            {
                mValue = value;
                UIToggle previous = current;
                current = this;
                try
                {
                    EventDelegate.Execute(onChange);
                }
                finally
                {
                    current = previous;
                }
            }
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}
