// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The top of a UI: the active roots are in UIRoot.list; the UI is manualHeight units high.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    private int manualHeight = 720;

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; }
    }

    /// <summary>The UI's width in its own units.</summary>
    internal int activeWidth
    {
        get { return Screen.height > 0 ? Mathf.RoundToInt((float)manualHeight * Screen.width / Screen.height) : manualHeight; }
    }

    void Awake()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }
}
