// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using UnityEngine;

/// <summary>
/// Helpers for UI objects: making children, switching objects on and off, finding parents.
/// </summary>
public static class NGUITools
{
    /// <summary>The text copied by the game (stands in for the system clipboard).</summary>
    public static string clipboard = "";

    /// <summary>
    /// A copy of the prefab as a child of parent, at the parent's origin with no rotation and
    /// unit scale, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Adopt(parent, go);
        return go;
    }

    /// <summary>Puts child under parent at its origin, with no rotation and unit scale, on its layer.</summary>
    private static void Adopt(GameObject parent, GameObject child)
    {
        if (child != null && parent != null)
        {
            Transform t = child.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            child.layer = parent.layer;
        }
    }

    /// <summary>A new child object of go carrying a new widget of type T at the given depth.</summary>
    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
    {
        GameObject child = new GameObject(typeof(T).Name);
        Adopt(go, child);
        T widget = child.AddComponent<T>();
        widget.depth = depth;
        return widget;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state)
        {
            go.SetActive(state);
        }
    }

    /// <summary>Switches every child of go on or off (go itself is left as it is).</summary>
    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            t.GetChild(i).gameObject.SetActive(state);
        }
    }

    /// <summary>The first T on go or on one of its parents, or null.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>Destroys the object; a GameObject is first taken out of its parent.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null)
        {
            Object.DestroyImmediate(obj);
        }
    }

    /// <summary>Tells the widgets under go that their parent changed (they look for their panel again).</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            w.ParentHasChanged();
        }
    }

    /// <summary>
    /// The corners of the camera's view at the given distance: bottom left, top left, top right,
    /// bottom right.
    /// </summary>
    public static Vector3[] GetWorldCorners(Camera cam, float depth)
    {
        return new Vector3[]
        {
            cam.ViewportToWorldPoint(new Vector3(0f, 0f, depth)),
            cam.ViewportToWorldPoint(new Vector3(0f, 1f, depth)),
            cam.ViewportToWorldPoint(new Vector3(1f, 1f, depth)),
            cam.ViewportToWorldPoint(new Vector3(1f, 0f, depth)),
        };
    }

    /// <summary>The camera drawing the UI that go is in: its UICamera's, else the main camera.</summary>
    internal static Camera FindCameraFor(GameObject go)
    {
        foreach (UICamera uc in UICamera.list)
        {
            if (uc != null)
            {
                Camera cam = uc.GetComponent<Camera>();
                if (cam != null)
                {
                    return cam;
                }
            }
        }
        return Camera.main;
    }
}
