// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using UnityEngine;

/// <summary>
/// Scrolls its panel's content by moving the panel's transform and the clip offset against it.
/// The position at the first scroll is the reset position.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    private UIPanel mPanel;
    private bool mStartTaken = false;
    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    private void TakeStart()
    {
        if (!mStartTaken)
        {
            mStartTaken = true;
            mStartPosition = transform.localPosition;
            mStartClipOffset = panel != null ? panel.clipOffset : Vector2.zero;
        }
    }

    void Awake()
    {
        TakeStart();
    }

    /// <summary>Moves the content by a distance in the panel's space.</summary>
    private void MoveRelative(Vector3 relative)
    {
        TakeStart();
        transform.localPosition += relative;
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            panel.clipOffset = co;
        }
    }

    /// <summary>Moves the content by a distance in world space.</summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        Transform t = transform;
        Vector3 a = t.InverseTransformPoint(absolute);
        Vector3 b = t.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>Back to the start, stopping any spring.</summary>
    public void ResetPosition()
    {
        TakeStart();
        DisableSpring();
        transform.localPosition = mStartPosition;
        if (panel != null)
        {
            panel.clipOffset = mStartClipOffset;
        }
    }

    /// <summary>Keeps the position (the plain scroll view has no content bounds to clamp to).</summary>
    public void UpdatePosition()
    {
    }

    /// <summary>Nothing to do: the plain scroll view has no scroll bars.</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
    }

    /// <summary>Stops a spring moving the content.</summary>
    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }
}

/// <summary>
/// Moves a panel to a target position over frames (strength per second), then stops.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    private Vector3 target = Vector3.zero;
    private float strength = 10f;

    /// <summary>Starts (or redirects) the spring of the panel's object towards pos.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
        }
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }
        if (done)
        {
            enabled = false;
        }
    }
}

/// <summary>
/// Centres a child of its scroll view: the scroll view springs so the child sits at its centre.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    private float springStrength = 8f;

    private GameObject mCenteredObject;

    /// <summary>The child last centred.</summary>
    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        mCenteredObject = target.gameObject;
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null)
        {
            Transform panelTrans = sv.transform;
            UIPanel panel = sv.panel;
            Vector3 center = panel != null ? new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f) : Vector3.zero;
            Vector3 offset = panelTrans.InverseTransformPoint(target.position) - center;
            offset.z = 0f;
            SpringPanel.Begin(sv.gameObject, panelTrans.localPosition - offset, springStrength);
        }
    }
}

/// <summary>
/// Lets a drag on its object scroll the given scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>
/// A place dragged items may be dropped in; they are put under reparentTarget, or under it.
/// </summary>
public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;
}
