// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using UnityEngine;

/// <summary>
/// A rectangle of the UI (label, sprite, texture...) that keeps its colour, depth, size and pivot;
/// its corners and centre come from its transform.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        Bottom,
        BottomRight,
    }

    /// <summary>
    /// One side's anchor: a target transform, a relative point on it (0 to 1) and an offset in pixels.
    /// </summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    private AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    private AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    /// <summary>With an anchor to a world object: meant to hide while that object is off screen (kept only).</summary>
    public bool hideIfOffScreen = false;

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;
    private UIPanel mPanel;
    private UIDrawCall mDrawCall;
    private UIGeometry mGeometry;
    [SerializeField] private Material mMaterial;
    private Camera mAnchorCamera;

    public Color color
    {
        get { return mColor; }
        set
        {
            mColor = value;
            MarkAsChanged();
        }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            mColor.a = value;
            MarkAsChanged();
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    /// <summary>Where the pivot sits in the rectangle: (0,0) bottom left to (1,1) top right.</summary>
    protected Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    /// <summary>Corners in the widget's own space: bottom left, top left, top right, bottom right.</summary>
    private Vector3[] LocalCorners()
    {
        Vector2 po = pivotOffset;
        float x0 = -po.x * mWidth;
        float y0 = -po.y * mHeight;
        float x1 = x0 + mWidth;
        float y1 = y0 + mHeight;
        return new Vector3[]
        {
            new Vector3(x0, y0, 0f),
            new Vector3(x0, y1, 0f),
            new Vector3(x1, y1, 0f),
            new Vector3(x1, y0, 0f),
        };
    }

    /// <summary>Corners in world space: bottom left, top left, top right, bottom right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = LocalCorners();
            Transform t = transform;
            for (int i = 0; i < 4; ++i)
            {
                corners[i] = t.TransformPoint(corners[i]);
            }
            return corners;
        }
    }

    public Vector3 worldCenter
    {
        get
        {
            Vector2 po = pivotOffset;
            return transform.TransformPoint(new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, 0f));
        }
    }

    /// <summary>The panel that draws this widget: the nearest UIPanel at or above it.</summary>
    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            }
            return mPanel;
        }
    }

    /// <summary>The draw call of the widget's panel; none while the widget has no panel.</summary>
    public UIDrawCall drawCall
    {
        get
        {
            if (panel == null)
            {
                return null;
            }
            if (mDrawCall == null)
            {
                mDrawCall = new UIDrawCall();
            }
            mDrawCall.dynamicMaterial = material;
            mDrawCall.renderQueue = panel.startingRenderQueue + mDepth;
            return mDrawCall;
        }
    }

    public virtual Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    /// <summary>Vertices the widget draws (e.g. an input's caret or selection).</summary>
    public UIGeometry geometry
    {
        get { return mGeometry ?? (mGeometry = new UIGeometry()); }
    }

    /// <summary>The camera that sees this widget: the UI camera above it, or the main camera.</summary>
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

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        MarkAsChanged();
    }

    /// <summary>Anchors all four sides to the object (the widget follows it).</summary>
    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    /// <summary>Anchors all four sides to the target (the widget follows it).</summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        rightAnchor.target = t;
        bottomAnchor.target = t;
        topAnchor.target = t;
        ResetAndUpdateAnchors();
    }

    public void ResetAndUpdateAnchors()
    {
        mPanel = null;
        mAnchorCamera = null;
        UpdateAnchors();
    }

    /// <summary>
    /// Places the widget on its anchors: over the target widget's rectangle (relative points and
    /// offsets of each side), or at the target's position for any other object.
    /// </summary>
    public void UpdateAnchors()
    {
        Transform target = leftAnchor.target ?? rightAnchor.target ?? bottomAnchor.target ?? topAnchor.target;
        if (target == null)
        {
            return;
        }
        UIWidget other = target.GetComponent<UIWidget>();
        if (other == null)
        {
            // A world object: seen through the main camera, placed at the same point of the UI
            // camera's view.
            Camera worldCam = Camera.main;
            Camera uiCam = anchorCamera;
            if (worldCam != null && uiCam != null && worldCam != uiCam)
            {
                Vector3 vp = worldCam.WorldToViewportPoint(target.position);
                Vector3 wp = uiCam.ViewportToWorldPoint(new Vector3(vp.x, vp.y, 0f));
                wp.z = transform.position.z;
                transform.position = wp;
            }
            else
            {
                transform.position = target.position;
            }
            return;
        }
        Vector3[] c = other.worldCorners;
        Transform parent = transform.parent;
        for (int i = 0; i < 4; ++i)
        {
            if (parent != null)
            {
                c[i] = parent.InverseTransformPoint(c[i]);
            }
        }
        float left = Mathf.Lerp(c[0].x, c[2].x, leftAnchor.relative) + leftAnchor.absolute;
        float right = Mathf.Lerp(c[0].x, c[2].x, rightAnchor.relative) + rightAnchor.absolute;
        float bottom = Mathf.Lerp(c[0].y, c[2].y, bottomAnchor.relative) + bottomAnchor.absolute;
        float top = Mathf.Lerp(c[0].y, c[2].y, topAnchor.relative) + topAnchor.absolute;
        mWidth = Mathf.RoundToInt(right - left);
        mHeight = Mathf.RoundToInt(top - bottom);
        Vector2 po = pivotOffset;
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Lerp(left, right, po.x), Mathf.Lerp(bottom, top, po.y), pos.z);
    }

    /// <summary>Marks the widget to be drawn again; the draw call, if any, picks up the material.</summary>
    public virtual void MarkAsChanged()
    {
        if (mDrawCall != null)
        {
            mDrawCall.dynamicMaterial = material;
        }
    }

    /// <summary>Same as MarkAsChanged.</summary>
    public void SetDirty()
    {
        MarkAsChanged();
    }

    /// <summary>Forgets the cached panel and camera after the widget moved to another parent.</summary>
    internal void ParentHasChanged()
    {
        mPanel = null;
        mAnchorCamera = null;
    }
}

/// <summary>
/// The batch a panel draws a widget in: its material and render queue.
/// </summary>
public class UIDrawCall
{
    public Material dynamicMaterial;
    public int renderQueue;
}

/// <summary>
/// Vertices a widget draws.
/// </summary>
public class UIGeometry
{
    public BetterList<Vector3> verts = new BetterList<Vector3>();

    public bool hasVertices
    {
        get { return verts.size > 0; }
    }

    public void Clear()
    {
        verts.Clear();
    }
}

/// <summary>
/// Small rectangle helpers.
/// </summary>
internal static class NGUIMath
{
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }
}
