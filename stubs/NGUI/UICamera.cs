// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Delivers input to the UI: what was touched gets OnPress(true/false) and OnClick by message.
/// The player or a test calls Press and Click with the object; the mouse, read by the first UI
/// camera, presses and clicks where no widget is (fallThrough).
/// </summary>
public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
    }

    /// <summary>One pointer (mouse button, finger or controller) and the object it is on.</summary>
    public class MouseOrTouch
    {
        public GameObject current;
    }

    public delegate void BoolDelegate(GameObject go, bool state);

    internal static List<UICamera> list = new List<UICamera>();

    /// <summary>Receives the events that reach no object.</summary>
    public static GameObject fallThrough;

    /// <summary>Called for every press and release, before the object's own OnPress.</summary>
    public static BoolDelegate onPress;

    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static MouseOrTouch controller = new MouseOrTouch();
    private static MouseOrTouch mouse = new MouseOrTouch();
    public static Vector2 lastEventPosition = Vector2.zero;
    public static Vector3 lastWorldPosition = Vector3.zero;
    public static RaycastHit lastHit;
    internal static GameObject selectedObject;

    void Awake()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    private GameObject mousePressed;

    /// <summary>
    /// The mouse, as the first UI camera reads it each frame: a press of the left button goes
    /// where no widget is (the stand-in draws none: to fallThrough), and on its release OnClick
    /// follows there; lastEventPosition is where the mouse was.
    /// </summary>
    void Update()
    {
        if (list.Count == 0 || list[0] != this)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            lastEventPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            mousePressed = Press(null, true);
        }
        else if (mousePressed != null && !Input.GetMouseButton(0))
        {
            lastEventPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            GameObject target = Press(mousePressed, false);
            mousePressed = null;
            if (target != null)
            {
                BeginEvent(target);
                Notify(target, "OnClick", null);
                EndEvent();
            }
        }
    }

    /// <summary>
    /// Sends funcName with obj to the object's scripts, when the object is active, as Unity's
    /// SendMessage does: each script's method of that name (public or not, inherited too) taking
    /// obj, or taking nothing, is called; an exception is logged and the others still run.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null)
            {
                continue;
            }
            MethodInfo m = FindMessage(mb.GetType(), funcName, 1);
            object[] args = new object[] { obj };
            if (m == null)
            {
                m = FindMessage(mb.GetType(), funcName, 0);
                args = null;
            }
            if (m == null)
            {
                continue;
            }
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    private static MethodInfo FindMessage(System.Type type, string name, int parameterCount)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                {
                    return m;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Whether a touch can reach the object: it is active and its collider, if any, is enabled.
    /// With nothing reachable the event goes to fallThrough.
    /// </summary>
    private static bool CanReceive(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    /// <summary>
    /// Presses (true) or releases (false) the mouse on the object, as a touch would: sets the
    /// current touch, calls onPress, then sends OnPress(pressed). Returns the object that got it.
    /// </summary>
    public static GameObject Press(GameObject go, bool pressed)
    {
        GameObject target = CanReceive(go) ? go : fallThrough;
        BeginEvent(target);
        if (pressed)
        {
            selectedObject = target;
        }
        if (onPress != null)
        {
            onPress(target, pressed);
        }
        if (target != null)
        {
            Notify(target, "OnPress", pressed);
        }
        EndEvent();
        return target;
    }

    /// <summary>
    /// A full click on the object: press, release, then OnClick (buttons run their onClick there).
    /// Returns false when the object cannot be touched (inactive, or its collider disabled).
    /// </summary>
    public static bool Click(GameObject go)
    {
        GameObject target = Press(go, true);
        Press(go, false);
        if (target != null)
        {
            BeginEvent(target);
            Notify(target, "OnClick", null);
            EndEvent();
        }
        return target == go && go != null;
    }

    private static void BeginEvent(GameObject target)
    {
        current = list.Count > 0 ? list[0] : null;
        currentScheme = ControlScheme.Mouse;
        currentTouchID = -1;
        currentTouch = mouse;
        mouse.current = target;
        if (target != null)
        {
            lastWorldPosition = target.transform.position;
            lastHit = new RaycastHit();
            lastHit.point = lastWorldPosition;
        }
    }

    private static void EndEvent()
    {
        current = null;
        currentTouch = null;
        mouse.current = null;
    }
}
