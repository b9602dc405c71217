// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using UnityEngine;

/// <summary>
/// An image widget from an atlas; what the game sets on it is kept by UIWidget.
/// </summary>
public class UISprite : UIWidget
{
}
