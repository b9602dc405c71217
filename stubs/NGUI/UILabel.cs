// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Text;
using UnityEngine;

/// <summary>
/// A text widget. Text is laid out plainly: every character is fontSize/2 wide, lines are fontSize
/// (plus spacingY) high, and "[...]" markup (colours, [b], [url=...]) takes no room.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    /// <summary>Alignment values as plain numbers (same numbers as NGUIText.Alignment).</summary>
    public static class Alignment
    {
        public const int Right = (int)NGUIText.Alignment.Right;
    }

    private string mText = "";
    private string mProcessedText = null;
    private int fontSize = 16;
    private int spacingY = 0;
    private bool supportEncoding = true;
    private NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    private Overflow mOverflow = Overflow.ShrinkContent;
    private int mOverflowWidth = 0;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            mProcessedText = null;
            MarkAsChanged();
        }
    }

    /// <summary>The text as printed: wrapped into lines that fit the label's width.</summary>
    public string processedText
    {
        get
        {
            if (mProcessedText == null)
            {
                ProcessText();
            }
            return mProcessedText;
        }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set
        {
            mAlignment = value;
            MarkAsChanged();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            mProcessedText = null;
        }
    }

    /// <summary>The width at which a freely resizing label starts to wrap (0: never).</summary>
    public int overflowWidth
    {
        get { return mOverflowWidth; }
        set
        {
            mOverflowWidth = value;
            mProcessedText = null;
        }
    }

    /// <summary>Wraps the text again and, for a resizing label, fits its size to the text.</summary>
    public void ProcessText()
    {
        UpdateNGUIText();
        int wrapWidth = mWidth;
        if (mOverflow == Overflow.ResizeFreely)
        {
            wrapWidth = mOverflowWidth > 0 ? mOverflowWidth : 1000000;
        }
        NGUIText.rectWidth = wrapWidth;
        mProcessedText = NGUIText.WrapText(mText);
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)
        {
            Vector2 size = NGUIText.CalculatePrintedSize(mProcessedText);
            if (mOverflow == Overflow.ResizeFreely)
            {
                mWidth = Mathf.Max(2, Mathf.CeilToInt(size.x));
            }
            mHeight = Mathf.Max(2, Mathf.CeilToInt(size.y));
        }
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
    }

    /// <summary>Passes this label's settings to NGUIText before printing.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = fontSize;
        NGUIText.spacingY = spacingY;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        NGUIText.encoding = supportEncoding;
        NGUIText.alignment = mAlignment == NGUIText.Alignment.Automatic ? AutomaticAlignment() : mAlignment;
    }

    private NGUIText.Alignment AutomaticAlignment()
    {
        if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) return NGUIText.Alignment.Right;
        if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom) return NGUIText.Alignment.Center;
        return NGUIText.Alignment.Left;
    }

    /// <summary>
    /// Moves printed vertices (whose origin is the top left of the text) into the label's space;
    /// returns the offset applied.
    /// </summary>
    public Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
    {
        Vector2 po = pivotOffset;
        float fx = -po.x * mWidth;
        float fy = (1f - po.y) * mHeight;
        for (int i = start; i < verts.size; ++i)
        {
            verts.buffer[i].x += fx;
            verts.buffer[i].y += fy;
        }
        return new Vector2(fx, fy);
    }

    /// <summary>
    /// How many leading characters must be left out so the rest of the text fits the width.
    /// </summary>
    public int CalculateOffsetToFit(string text)
    {
        UpdateNGUIText();
        NGUIText.rectWidth = 1000000;
        string plain = text ?? "";
        int offset = 0;
        while (offset < plain.Length && NGUIText.CalculatePrintedSize(plain.Substring(offset)).x > mWidth)
        {
            ++offset;
        }
        return offset;
    }

    /// <summary>The index in processedText of the character nearest a world position.</summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
    {
        string s = processedText;
        if (string.IsNullOrEmpty(s))
        {
            return 0;
        }
        Vector3 local = transform.InverseTransformPoint(worldPos);
        BetterList<Vector3> verts = new BetterList<Vector3>();
        BetterList<int> indices = new BetterList<int>();
        UpdateNGUIText();
        NGUIText.PrintExactCharacterPositions(s, verts, indices);
        ApplyOffset(verts, 0);
        if (indices.size == 0)
        {
            return 0;
        }
        int best = indices[0];
        float bestDist = float.MaxValue;
        for (int i = 0; i < indices.size; ++i)
        {
            Vector3 a = verts[i * 2];
            Vector3 b = verts[i * 2 + 1];
            float dx = local.x < a.x ? a.x - local.x : (local.x > b.x ? local.x - b.x : 0f);
            float dy = local.y < a.y ? a.y - local.y : (local.y > b.y ? local.y - b.y : 0f);
            float dist = dx * dx + dy * dy;
            if (dist < bestDist)
            {
                bestDist = dist;
                best = indices[i];
            }
        }
        return best;
    }

    /// <summary>The link ("[url=...]") of the word at a world position, or null.</summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        string s = processedText;
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }
        int index = GetCharacterIndexAtPosition(worldPos, false);
        int open = s.LastIndexOf("[url=", index < s.Length ? index : s.Length - 1, System.StringComparison.Ordinal);
        if (open < 0)
        {
            return null;
        }
        int close = s.IndexOf(']', open);
        if (close < 0)
        {
            return null;
        }
        int end = s.IndexOf("[/url]", close, System.StringComparison.Ordinal);
        if (index <= close || (end >= 0 && index >= end))
        {
            return null;
        }
        return s.Substring(open + 5, close - open - 5);
    }

    /// <summary>
    /// Fills the caret geometry (a thin quad before character start) and the highlight geometry
    /// (one quad per printed character from start to end).
    /// </summary>
    public void PrintOverlay(int start, int end, UIGeometry caret, UIGeometry highlight, Color caretColor, Color highlightColor)
    {
        if (caret != null) caret.Clear();
        if (highlight != null) highlight.Clear();
        string s = processedText;
        BetterList<Vector3> verts = new BetterList<Vector3>();
        BetterList<int> indices = new BetterList<int>();
        UpdateNGUIText();
        NGUIText.PrintExactCharacterPositions(s, verts, indices);
        ApplyOffset(verts, 0);
        int first = Mathf.Min(start, end);
        int last = Mathf.Max(start, end);
        float lineHeight = NGUIText.fontSize + NGUIText.spacingY;
        for (int i = 0; i < indices.size; ++i)
        {
            Vector3 a = verts[i * 2];
            Vector3 b = verts[i * 2 + 1];
            if (caret != null && indices[i] == start && !caret.hasVertices)
            {
                AddQuad(caret.verts, a.x, a.y, a.x + 1f, a.y + lineHeight);
            }
            if (highlight != null && indices[i] >= first && indices[i] < last)
            {
                AddQuad(highlight.verts, a.x, a.y, b.x, b.y);
            }
        }
        if (caret != null && !caret.hasVertices && indices.size > 0)
        {
            Vector3 b = verts[indices.size * 2 - 1];
            AddQuad(caret.verts, b.x, b.y - lineHeight, b.x + 1f, b.y);
        }
    }

    private static void AddQuad(BetterList<Vector3> verts, float x0, float y0, float x1, float y1)
    {
        verts.Add(new Vector3(x0, y0));
        verts.Add(new Vector3(x0, y1));
        verts.Add(new Vector3(x1, y1));
        verts.Add(new Vector3(x1, y0));
    }
}
