// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using UnityEngine;

/// <summary>
/// A widget drawing one texture; keeps its texture and material.
/// </summary>
public class UITexture : UIWidget
{
    private Texture mTexture;

    /// <summary>False when the widget's vertices are given from outside (see UILabel.PrintOverlay).</summary>
    public bool fillGeometry = true;

    public Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            mTexture = value;
            MarkAsChanged();
        }
    }
}
