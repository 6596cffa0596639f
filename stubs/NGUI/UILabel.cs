// Stand-in for NGUI's UILabel: text and font size; its width follows the text (half the font size
// a character).
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    [SerializeField] int mFontSize = 20;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; MarkAsChanged(); }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; MarkAsChanged(); }
    }

    public override int width
    {
        get
        {
            int longest = 0;
            foreach (string line in mText.Split('\n')) longest = System.Math.Max(longest, line.Length);
            return Mathf.RoundToInt(longest * mFontSize * 0.5f);
        }
        set { base.width = value; }
    }
}
