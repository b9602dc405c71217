// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using UnityEngine;

/// <summary>
/// Draws the widgets under it; keeps its depth, alpha and clip region.
/// </summary>
public class UIPanel : MonoBehaviour
{
    public int depth = 0;
    public float alpha = 1f;
    internal int startingRenderQueue = 3000;

    /// <summary>Clip rectangle: centre x, centre y, width, height (width 0: not clipped).</summary>
    internal Vector4 baseClipRegion = Vector4.zero;

    /// <summary>How far the clip rectangle is moved (a scroll view moves it while it scrolls).</summary>
    internal Vector2 clipOffset = Vector2.zero;

    private Camera mAnchorCamera;

    /// <summary>The clip width, or for an unclipped panel the UI's width.</summary>
    public float width
    {
        get
        {
            if (baseClipRegion.z > 0f)
            {
                return baseClipRegion.z;
            }
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            return root != null ? root.activeWidth : Screen.width;
        }
    }

    public Camera anchorCamera
    {
        get
        {
            if (mAnchorCamera == null)
            {
                mAnchorCamera = NGUITools.FindCameraFor(gameObject);
            }
            return mAnchorCamera;
        }
    }

    /// <summary>Redraws the widgets: each one takes its material again.</summary>
    public void Refresh()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            w.MarkAsChanged();
        }
    }
}
