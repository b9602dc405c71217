using UnityEngine;

/// <summary>
/// Lets an NGUI label open links on click and select text by drag or double click, with ctrl or
/// command plus C copying the selection.
/// </summary>
public class URL_Check : MonoBehaviour {

    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 0.5f, 0.5f, 0.5f);

	private int selectionStart = 0, selectionEnd = 0;
    private UILabel lbl;
    private int mDrawStart = 0;
    private Texture2D mBlankTex;
    private UITexture mCaret;
    private UITexture mHighlight;
    private float cursorPosition;

    public string selection = string.Empty;

	// Use this for initialization
	void Start () 
    {
        lbl = GetComponent<UILabel>();
	}

	void Awake ()
    {
		if (lbl == null) lbl = GetComponent<UILabel>();
	}
	
	void Update () 
    {
	}

    void HighlightText()
    {
        // Mathf.Min with 0 makes end 0 for any text, so the fitting below always works from the
        // start of the text.
        int end = Mathf.Min(lbl.processedText.Length, 0);

        // Figure out where the caret position is located so its text is visible (automatic shifting left and right)
        if (lbl.overflowMethod == UILabel.Overflow.ClampContent)
        {
            // Determine the offset required for the text to always fit within the label's bounds
            int offset = lbl.CalculateOffsetToFit(lbl.processedText);

            if (offset == 0)
            {
                // Everything can fit nicely -- no offset required
                mDrawStart = 0;
            }
            else if (end < mDrawStart)
            {
                // The caret is to the left of the currently visible text -- set the offset to it exactly
                mDrawStart = end;
            }
            else if (offset < mDrawStart)
            {
                // We can make more room for the text -- make the offset smaller
                mDrawStart = offset;
            }
            else
            {
                // If the entire string can be drawn properly, then sure, reset the draw offset
                offset = lbl.CalculateOffsetToFit(lbl.processedText.Substring(0, end));

                // If we can draw the entire text using the new draw offset, then let's do so
                if (offset > mDrawStart) mDrawStart = offset;
            }
        }
        else
        {
            // No special processing required
            mDrawStart = 0;
        }

        // Selection indices are moved into the visible part of the text.
        int cs = selectionStart - mDrawStart;
        int ce = selectionEnd - mDrawStart;

        // If we don't have a valid blank texture, create one
        if (mBlankTex == null)
        {
            // A small white texture, tinted by the caret and selection colours, draws both
            // overlays.
            mBlankTex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            for (int y = 0; y < 2; ++y)
                for (int x = 0; x < 2; ++x)
                    mBlankTex.SetPixel(x, y, Color.white);
            mBlankTex.Apply();
        }

        if (cs != ce)
        {
            // Create the highlight object
            if (mHighlight == null)
            {
                // int.MaxValue depth draws the highlight above the label.
                mHighlight = NGUITools.AddWidget<UITexture>(lbl.cachedGameObject, int.MaxValue);
                mHighlight.name = "Label Highlight";
                mHighlight.mainTexture = mBlankTex;
                mHighlight.fillGeometry = false;
                mHighlight.pivot = lbl.pivot;
                mHighlight.SetAnchor(lbl.cachedTransform);
            }
            else
            {
                mHighlight.pivot = lbl.pivot;
                mHighlight.mainTexture = mBlankTex;
                mHighlight.MarkAsChanged();
                mHighlight.enabled = true;
            }
        }

        // Create the caret object
        if (mCaret == null)
        {
            mCaret = NGUITools.AddWidget<UITexture>(lbl.cachedGameObject, int.MaxValue);
            mCaret.name = "Input Caret";
            mCaret.mainTexture = mBlankTex;
            mCaret.fillGeometry = false;
            mCaret.pivot = lbl.pivot;
            mCaret.SetAnchor(lbl.cachedTransform);
        }
        else
        {
            mCaret.pivot = lbl.pivot;
            mCaret.mainTexture = mBlankTex;
            mCaret.MarkAsChanged();
            mCaret.enabled = true;
        }

        // Set the caret and highlight positions
        if (cs != ce)
        {
            // The highlight exists here because it is created above whenever cs differs from ce.
            lbl.PrintOverlay(cs, ce, mCaret.geometry, mHighlight.geometry, caretColor, selectionColor);
            mHighlight.enabled = mHighlight.geometry.hasVertices;
        }
        else
        {
            // With no selection only the caret is drawn and any earlier highlight is hidden.
            lbl.PrintOverlay(cs, ce, mCaret.geometry, null, caretColor, selectionColor);
            if (mHighlight != null) mHighlight.enabled = false;
        }
    }

    /// <summary>
    /// Clear the selection and the caret.
    /// </summary>

    protected virtual void Cleanup()
    {
        selection = string.Empty;
        if (mHighlight) mHighlight.enabled = false;
        if (mCaret) mCaret.enabled = false;
        if (mBlankTex)
        {
            // The texture is destroyed here and made again by the next HighlightText.
            NGUITools.Destroy(mBlankTex);
            mBlankTex = null;
        }
    }

    bool ProcessEvent(Event ev)
    {
        if (lbl == null)
            return false;

        var rp = Application.platform;

        bool isMac = rp == RuntimePlatform.OSXEditor || rp == RuntimePlatform.OSXPlayer;
        // The copy shortcut uses Command on macOS and Control elsewhere.
        bool ctrl = isMac ? ((ev.modifiers & EventModifiers.Command) != 0) : ((ev.modifiers & EventModifiers.Control) != 0);

        switch (ev.keyCode)
        {
            // Copy
            case KeyCode.C:
                {
                    if (ctrl)
                    {
                        ev.Use();
                        NGUITools.clipboard = this.selection;
                    }
                    break;
                }
            default:
            {
                return false;
            }
        }
        // True only when the copy shortcut was handled.
        return true;
    }

    void OnClick()
    {
        Cleanup();
        // Opens the url in a new browser window through the page; backslashes and single quotes
        // are escaped so the url stays inside the quoted string.
        if(!string.IsNullOrEmpty(lbl.GetUrlAtPosition(UICamera.lastHit.point)))
            Application.ExternalEval ("window.open('" + lbl.GetUrlAtPosition(UICamera.lastHit.point).Replace("\\", "\\\\").Replace("'", "\\'") + "','External Site | VIEW')");

    }

    void OnDoubleClick()
    {
        if (string.IsNullOrEmpty(lbl.text)) return;
        int pos = lbl.GetCharacterIndexAtPosition(UICamera.lastHit.point, true);

        selectionStart = 0;
        selectionEnd = lbl.processedText.Length;

        // Looks back from the clicked character to the last whitespace; with none the selection
        // starts at 0.
        for (int i = pos; i >= 0; --i)
        {
            
            if (System.Char.IsWhiteSpace(lbl.processedText[i]))
            {
                selectionStart = i + 1;
                break;
            }
        }
        // Looks forward to the next whitespace; with none the selection ends at the end of the
        // text.
        for (int i = pos; i < lbl.processedText.Length; ++i)
        {
            
            if (System.Char.IsWhiteSpace(lbl.processedText[i]))
            {
                selectionEnd = i;
                break;
            }
        }

        HighlightText();
    }

    void OnDrag()
    {
        selectionEnd = lbl.GetCharacterIndexAtPosition(UICamera.lastHit.point, true);
        HighlightText();
    }

    void OnDragStart()
    {
        Cleanup();
        selectionStart = lbl.GetCharacterIndexAtPosition(UICamera.lastHit.point, true);
        HighlightText();
    }

    void OnDragEnd()
    {
        selectionEnd = lbl.GetCharacterIndexAtPosition(UICamera.lastHit.point, true);
        // Dragging right to left is handled by ordering the two indices.
        int s = Mathf.Min(selectionStart, selectionEnd);
        int e = Mathf.Max(selectionStart, selectionEnd);

        if (!string.IsNullOrEmpty(lbl.text))
        {
            // The indices come from processedText, so the selection is taken from processedText.
            string sel = lbl.processedText.Substring(s, e - s);
            selection = NGUIText.StripSymbols(sel);
        }
        HighlightText();
        // Reset after drawing, so the highlight stays on screen while the selection is cleared.
        selectionStart = 0;
        selectionEnd = 0;
    }
}
