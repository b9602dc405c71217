// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field: keeps its value, runs onChange when the value changes and onSubmit on Submit.
/// </summary>
public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v != mValue)
            {
                mValue = v;
                Run(onChange);
            }
        }
    }

    /// <summary>Whether the field has the focus (it is UICamera's selected object).</summary>
    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
            {
                UICamera.selectedObject = gameObject;
            }
            else if (UICamera.selectedObject == gameObject)
            {
                UICamera.selectedObject = null;
            }
        }
    }

    /// <summary>Submits the value (as the Enter key does): runs onSubmit.</summary>
    public void Submit()
    {
        Run(onSubmit);
    }

    private void Run(List<EventDelegate> list)
    {
        EventDelegate.Execute(list);
    }
}
