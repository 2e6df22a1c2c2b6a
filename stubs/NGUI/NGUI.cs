// Stand-in for the NGUI widget library: only the members the game's scripts call.
// Widgets keep their values in serialized fields (kept by Instantiate); DumpInfo describes what a
// visible widget shows.

using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
}

public class UIWidget : UIRect
{
    [SerializeField]
    protected Color mColor = Color.white;
    [SerializeField]
    protected int mDepth = 0;
    [SerializeField]
    protected int mWidth = 100;
    [SerializeField]
    protected int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    protected bool isShown
    {
        get { return enabled && alpha > 0f; }
    }

    // for the dump: the colour when it is not white
    protected string ColorInfo()
    {
        return mColor == Color.white ? "" : " color " + mColor;
    }
}

public class UILabel : UIWidget
{
    // Fixed font: a character is fontSize pixels wide, an ASCII one half of that.
    const int fontSize = 20;

    [SerializeField]
    string mText = "";
    [SerializeField]
    Color mGradientTop = Color.white;
    [SerializeField]
    Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { mGradientTop = value; }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; }
    }

    // Reading the width gives the rendered width of the text (widest line, colour tags not counted).
    public override int width
    {
        get { return TextWidth(mText); }
        set { base.width = value; }
    }

    static int TextWidth(string s)
    {
        int widest = 0;
        int line = 0;
        int i = 0;

        while (i < s.Length)
        {
            int tag = ColorTagLength(s, i);

            if (tag > 0)
            {
                i += tag;
                continue;
            }

            char ch = s[i];

            if (ch == '\n')
            {
                line = 0;
            }
            else if (ch != '\r')
            {
                line += ch < 128 ? fontSize / 2 : fontSize;
                if (line > widest) widest = line;
            }
            ++i;
        }
        return widest;
    }

    // Length of a colour tag ([-], [rrggbb] or [rrggbbaa]) starting at index, or 0.
    static int ColorTagLength(string s, int index)
    {
        if (s[index] != '[') return 0;
        if (index + 2 < s.Length && s[index + 1] == '-' && s[index + 2] == ']') return 3;

        int digits = 0;

        for (int i = index + 1; i < s.Length; ++i)
        {
            if (s[i] == ']')
            {
                return (digits == 6 || digits == 8) ? digits + 2 : 0;
            }
            if (!System.Uri.IsHexDigit(s[i]) || digits == 8) return 0;
            ++digits;
        }
        return 0;
    }

    public override string DumpInfo()
    {
        if (!isShown) return null;
        return "label \"" + mText + "\"" + ColorInfo();
    }
}

public class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    [SerializeField]
    string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public override string DumpInfo()
    {
        if (!isShown) return null;
        return "sprite " + mSpriteName + ColorInfo();
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField]
    Texture mTexture;
    [SerializeField]
    Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    public override string DumpInfo()
    {
        if (!isShown) return null;
        return "texture " + (mTexture == null ? "none" : mTexture.name) + ColorInfo();
    }
}

public class UIPanel : UIRect
{
    [SerializeField]
    Vector2 mClipOffset = Vector2.zero;

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }
}

public class UIToggle : MonoBehaviour
{
    [SerializeField]
    bool mValue;

    public bool value
    {
        get { return mValue; }
        // Setting the value only stores it in this stub; NGUI's UIToggle also updates its
        // checkmark, the other toggles of its group and runs its onChange delegates.
        set { mValue = value; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField]
    float mValue = 1f;

    // run when the value changes
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            // Here a change only stores the value and runs onChange; NGUI's bar also resizes its
            // foreground and moves its thumb.
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIScrollBar : UIProgressBar
{
}

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;

        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null) del.Execute();
        }
    }
}
