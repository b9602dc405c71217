// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colours the widget on its object by the button's state: normal, hover, pressed, disabled.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    private Color mDefaultColor = Color.white;
    private bool mDefaultTaken = false;
    private State mState = State.Normal;

    /// <summary>The normal colour; unless set, the target widget's colour when first needed.</summary>
    public Color defaultColor
    {
        get
        {
            TakeDefaultColor();
            return mDefaultColor;
        }
        set
        {
            mDefaultTaken = true;
            mDefaultColor = value;
        }
    }

    public State state
    {
        get { return mState; }
    }

    private UIWidget TargetWidget
    {
        get
        {
            return GetComponent<UIWidget>();
        }
    }

    private void TakeDefaultColor()
    {
        if (!mDefaultTaken)
        {
            mDefaultTaken = true;
            UIWidget w = TargetWidget;
            if (w != null)
            {
                mDefaultColor = w.color;
            }
        }
    }

    /// <summary>Sets the state and gives the target widget that state's colour.</summary>
    public virtual void SetState(State state, bool instant)
    {
        TakeDefaultColor();
        mState = state;
        UpdateColor(instant);
    }

    /// <summary>Gives the target widget the colour of the current state.</summary>
    public void UpdateColor(bool instant)
    {
        UIWidget w = TargetWidget;
        if (w == null)
        {
            return;
        }
        switch (mState)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = defaultColor; break;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled && mState != State.Disabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }
}

/// <summary>
/// A button: a click (OnClick from UICamera) runs onClick while the button is enabled.
/// </summary>
public class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Whether the button takes clicks: the component is enabled and its collider, if any, too.
    /// Setting it enables or disables the collider and shows the disabled colour.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                enabled = value;
            }
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected override void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            base.OnPress(isPressed);
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

/// <summary>
/// Runs delegates when its object is pressed (onPress) by UICamera.
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            EventDelegate.Execute(onPress);
        }
    }
}
