// Stand-in for NGUI (a Unity UI package): a plain version that lets the game's code run.
using System.Text;
using UnityEngine;

/// <summary>
/// Text helpers shared by labels. Printing is plain: each character is fontSize/2 wide and each
/// line fontSize + spacingY high; "[...]" markup takes no room when encoding is on.
/// </summary>
public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
    }

    // The fonts in use while printing; the plain printer measures without them.
    public static object bitmapFont;
    public static object dynamicFont;

    public static int fontSize = 16;
    public static int spacingY = 0;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static bool encoding = true;
    public static Alignment alignment = Alignment.Left;

    private static float GlyphWidth
    {
        get { return fontSize * 0.5f; }
    }

    private static float LineHeight
    {
        get { return fontSize + spacingY; }
    }

    /// <summary>
    /// Length of the markup symbol starting at index (0 when there is none): [rrggbb], [rrggbbaa],
    /// [aa], [-], [b], [i], [u], [s], [c], [sub], [sup], [url=...] and their closing forms.
    /// </summary>
    public static int SymbolLength(string text, int index)
    {
        if (text == null || index < 0 || index >= text.Length || text[index] != '[')
        {
            return 0;
        }
        int close = text.IndexOf(']', index + 1);
        if (close < 0)
        {
            return 0;
        }
        string inner = text.Substring(index + 1, close - index - 1);
        switch (inner)
        {
            case "-":
            case "b":
            case "i":
            case "u":
            case "s":
            case "c":
            case "sub":
            case "sup":
            case "/b":
            case "/i":
            case "/u":
            case "/s":
            case "/c":
            case "/sub":
            case "/sup":
            case "/url":
                return inner.Length + 2;
        }
        if (inner.StartsWith("url=", System.StringComparison.Ordinal))
        {
            return inner.Length + 2;
        }
        if ((inner.Length == 2 || inner.Length == 6 || inner.Length == 8) && IsHex(inner))
        {
            return inner.Length + 2;
        }
        return 0;
    }

    private static bool IsHex(string s)
    {
        foreach (char c in s)
        {
            if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The text without its markup symbols.</summary>
    public static string StripSymbols(string text)
    {
        if (text == null)
        {
            return null;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length;)
        {
            int len = SymbolLength(text, i);
            if (len > 0)
            {
                i += len;
            }
            else
            {
                sb.Append(text[i]);
                ++i;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Wraps the text into lines of at most rectWidth: the space where a line breaks becomes a
    /// newline, so every character keeps its index. A word longer than a line is not cut.
    /// </summary>
    public static string WrapText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text ?? "";
        }
        char[] chars = text.ToCharArray();
        float lineWidth = 0f;
        int lastSpace = -1;
        float widthAtSpace = 0f;
        for (int i = 0; i < chars.Length;)
        {
            int len = encoding ? SymbolLength(text, i) : 0;
            if (len > 0)
            {
                i += len;
                continue;
            }
            char c = chars[i];
            if (c == '\n')
            {
                lineWidth = 0f;
                lastSpace = -1;
            }
            else
            {
                if (c == ' ')
                {
                    lastSpace = i;
                    widthAtSpace = lineWidth + GlyphWidth;
                }
                lineWidth += GlyphWidth;
                if (lineWidth > rectWidth && lastSpace >= 0 && c != ' ')
                {
                    chars[lastSpace] = '\n';
                    lineWidth -= widthAtSpace;
                    lastSpace = -1;
                }
            }
            ++i;
        }
        return new string(chars);
    }

    /// <summary>Width of the widest line and height of all lines.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        float widest = 0f;
        float line = 0f;
        int lines = 1;
        for (int i = 0; i < text.Length;)
        {
            int len = encoding ? SymbolLength(text, i) : 0;
            if (len > 0)
            {
                i += len;
                continue;
            }
            if (text[i] == '\n')
            {
                ++lines;
                line = 0f;
            }
            else
            {
                line += GlyphWidth;
                widest = Mathf.Max(widest, line);
            }
            ++i;
        }
        return new Vector2(widest, lines * LineHeight - spacingY);
    }

    /// <summary>
    /// For every printed character: its index in indices, and two vertices in verts, its bottom
    /// left and top right, measured from the top left of the text (y goes down, so it is negative).
    /// </summary>
    public static void PrintExactCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        string[] lines = text.Split('\n');
        int index = 0;
        for (int l = 0; l < lines.Length; ++l)
        {
            string line = lines[l];
            float x = LineStart(CalculatePrintedSize(line).x);
            float top = -l * LineHeight;
            for (int i = 0; i < line.Length;)
            {
                int len = encoding ? SymbolLength(line, i) : 0;
                if (len > 0)
                {
                    i += len;
                    continue;
                }
                verts.Add(new Vector3(x, top - fontSize));
                verts.Add(new Vector3(x + GlyphWidth, top));
                indices.Add(index + i);
                x += GlyphWidth;
                ++i;
            }
            index += line.Length + 1;
        }
    }

    /// <summary>Same as PrintExactCharacterPositions (the plain printer has one precision).</summary>
    public static void PrintApproximateCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        PrintExactCharacterPositions(text, verts, indices);
    }

    private static float LineStart(float lineWidth)
    {
        if (rectWidth >= 1000000)
        {
            return 0f;
        }
        if (alignment == Alignment.Right)
        {
            return rectWidth - lineWidth;
        }
        if (alignment == Alignment.Center)
        {
            return (rectWidth - lineWidth) * 0.5f;
        }
        return 0f;
    }
}
