// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays its children out in cells, in order (by name when sorting is Alphabetic), along a row,
/// starting a new line after maxPerLine children (0: never).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly = false;
    private bool hideInactive = true;

    /// <summary>Set to lay the children out again on the next Update.</summary>
    public bool repositionNow = false;

    /// <summary>The children to lay out, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = Children(transform, hideInactive);
        if (sorting == Sorting.Alphabetic)
        {
            list = list.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
        }
        return list;
    }

    /// <summary>The children of t in order, without the inactive ones when hideInactive.</summary>
    internal static List<Transform> Children(Transform t, bool hideInactive)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }

    /// <summary>Places every child in its cell now.</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        foreach (Transform child in list)
        {
            float z = child.localPosition.z;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

/// <summary>
/// Stacks its children in order, each below the one before, spaced by their widgets' heights
/// plus padding.
/// </summary>
public class UITable : MonoBehaviour
{
    private Vector2 padding = Vector2.zero;
    private bool hideInactive = true;

    /// <summary>Set to lay the children out again on the next Update.</summary>
    public bool repositionNow = false;

    public List<Transform> GetChildList()
    {
        return UIGrid.Children(transform, hideInactive);
    }

    public void Reposition()
    {
        repositionNow = false;
        float y = -padding.y;
        foreach (Transform child in GetChildList())
        {
            UIWidget w = child.GetComponent<UIWidget>() ?? child.GetComponentInChildren<UIWidget>();
            float h = w != null ? w.height : 0f;
            child.localPosition = new Vector3(padding.x, y, child.localPosition.z);
            y -= h + padding.y * 2f;
        }
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}
