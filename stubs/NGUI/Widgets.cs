// Stands in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, bars, sprite animation, typewriter, button helpers): state only, drawing does nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha and the four anchors (stored, not solved).</summary>
public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    /// <summary>Corners in the object's own space: bottom-left, top-left, top-right, bottom-right.</summary>
    public abstract Vector3[] localCorners { get; }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    public Pivot pivot = Pivot.Center;
    public int depth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * width, y0 = -po.y * height, x1 = x0 + width, y1 = y0 + height;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    /// <summary>
    /// The body is empty here. NGUI's version rounds the local position to whole units and sets the
    /// scale to plus or minus one.
    /// </summary>
    public virtual void MakePixelPerfect() { }

    /// <summary>Sets size and places the widget so its bottom-left corner is at (x, y) in the parent.</summary>
    public void SetRect(float x, float y, float w, float h)
    {
        width = Mathf.RoundToInt(w);
        height = Mathf.RoundToInt(h);
        Vector2 po = pivotOffset;
        transform.localPosition = new Vector3(x + po.x * w, y + po.y * h, transform.localPosition.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] private string mText = "";
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;

    public int fontSize = 20;
    public Font trueTypeFont;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public int spacingX;
    public int spacingY;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; Resize(); }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; Resize(); }
    }

    /// <summary>Printed width of each line: half the font size per narrow char, full per wide one.</summary>
    private List<float> LineWidths()
    {
        List<float> r = new List<float>();
        foreach (string line in NGUIText.StripSymbols(mText).Split('\n'))
        {
            float lw = 0f;
            // This is an estimate standing in for font metrics, which NGUI measures from the
            // actual glyphs: with fontSize 20 and spacingX 2, "ab" gives 2 × (10 + 2) = 24.
            foreach (char c in line) lw += (c < 0x2E80 ? 0.5f : 1f) * fontSize + spacingX;
            r.Add(lw);
        }
        return r;
    }

    public Vector2 printedSize
    {
        get
        {
            float w = 0f;
            List<float> lines = LineWidths();
            foreach (float lw in lines) w = Mathf.Max(w, lw);
            return new Vector2(w, lines.Count * (fontSize + spacingY));
        }
    }

    private void Resize()
    {
        // ShrinkContent and ClampContent change nothing here, whereas NGUI shrinks the font or
        // cuts the text to make it fit.
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 s = printedSize;
            width = Mathf.RoundToInt(s.x);
            height = Mathf.RoundToInt(s.y);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            int n = 0;
            // Lines wrap by width only, not at words as NGUI wraps them: a 250-wide line in a
            // 100-wide label counts ceil(2.5) = 3 lines, and an empty line counts 1.
            foreach (float lw in LineWidths()) n += Mathf.Max(1, Mathf.CeilToInt(lw / width));
            height = n * (fontSize + spacingY);
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
}

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
}

/// <summary>Sprite sheet: only the list of sprite entries (name and size).</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData s in spriteList) if (s.name == name) return s;
        return null;
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    /// <summary>Takes the size of the named entry of the atlas when it has one.</summary>
    public override void MakePixelPerfect()
    {
        UISpriteData sd = atlas != null ? atlas.GetSprite(spriteName) : null;
        // Unlike NGUI, this stub adds no sprite padding and no atlas pixel size, and it does not
        // round the position.
        if (sd != null && sd.width > 0 && sd.height > 0)
        {
            width = sd.width;
            height = sd.height;
        }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Shader shader;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

/// <summary>Cycles the sprite names of the atlas that start with namePrefix, framesPerSecond a second.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    private UISprite mSprite;
    private readonly List<string> mNames = new List<string>();
    private float mDelta;
    private int mIndex;
    private bool mActive = true;

    public bool isPlaying { get { return mActive; } }
    public int frames { get { return mNames.Count; } }

    protected void Start() { RebuildSpriteList(); }

    protected void Update()
    {
        if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
        // This stub uses the scaled Time.deltaTime. NGUI advances on RealTime.deltaTime capped at
        // one second, so there the animation keeps playing at time scale 0.
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mNames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive) mSprite.spriteName = mNames[mIndex];
        }
    }

    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
            if (string.IsNullOrEmpty(namePrefix) || sd.name.StartsWith(namePrefix)) mNames.Add(sd.name);
        mNames.Sort();
    }

    public void Play() { mActive = true; }

    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        RebuildSpriteList();
        if (mSprite != null && mNames.Count > 0) mSprite.spriteName = mNames[0];
    }
}

/// <summary>
/// Reveals the label's text over time (charsPerSecond). The label keeps its full text (drawing does
/// nothing); only the count of shown characters advances, and onFinished runs when all are shown.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;

    public int charsPerSecond = 20;
    /// <summary>
    /// Unused in this stub; in NGUI, new characters fade in over this many seconds.
    /// </summary>
    public float fadeInTime;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private UILabel mLabel;
    private float mShown;
    private bool mActive;

    public bool isActive { get { return mActive; } }

    protected void OnEnable() { ResetToBeginning(); }

    public void ResetToBeginning()
    {
        mShown = 0f;
        mActive = true;
    }

    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }

    protected void Update()
    {
        if (!mActive) return;
        if (mLabel == null) mLabel = GetComponent<UILabel>();
        int total = mLabel != null ? NGUIText.StripSymbols(mLabel.text).Length : 0;
        mShown += Mathf.Max(1, charsPerSecond) * Time.deltaTime;
        if (mShown >= total) Finish();
    }
}

public class UIWidgetContainer : MonoBehaviour { }

/// <summary>Holds a 0..1 value; a change runs onChange.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            // This stub notifies even before Start or while the bar is inactive, whereas NGUI runs
            // onChange only once the bar has started and is active.
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    public float alpha
    {
        get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar
{
    public float barSize = 1f;
}

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
}
