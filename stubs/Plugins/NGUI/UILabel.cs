// Stands in for NGUI's UILabel: a text widget (text, font, line width, colour encoding, effect). Nothing is drawn; the
// printed size is measured with a fixed glyph width of half the font size, as no glyphs exist.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    UIFont mFont;
    string mText = "";
    int mLineWidth;
    int mMaxLineCount;
    bool mEncoding = true;
    bool mMultiline = true;
    Effect mEffectStyle = Effect.None;
    Color mEffectColor = Color.black;

    public UIFont font { get { return mFont; } set { mFont = value; } }
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = Mathf.Max(0, value); } }
    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
    public bool multiLine { get { return mMultiline; } set { mMultiline = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    /// <summary>The text as shown: colour tags removed when encoding is on.</summary>
    public string processedText { get { return mEncoding ? NGUITools.StripSymbols(mText) : mText; } }

    /// <summary>Size of the printed text in font units (glyphs are half as wide as the line is high).</summary>
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = processedText.Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
            int count = mMaxLineCount > 0 ? Mathf.Min(lines.Length, mMaxLineCount) : lines.Length;
            return new Vector2(longest * 0.5f, count);
        }
    }

    /// <summary>Size of the printed text in pixels.</summary>
    public Vector2 printedSize
    {
        get
        {
            int size = mFont != null ? mFont.size : 16;
            Vector2 rel = relativeSize;
            return new Vector2(rel.x * size, rel.y * size);
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Vector2 s = printedSize;
        width = Mathf.RoundToInt(s.x);
        height = Mathf.RoundToInt(s.y);
    }
}
