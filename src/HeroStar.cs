/*
 * Lays out child UISprite stars in a row or grid. Changing Count, ItemWidth, MaxCount,
 * MaxLineCount or Distance recomputes positions, sizes and sprites, and changing Depth sets every
 * star's depth. The first MaxCount sprites are shown: the first Count of them use EnableSprite and
 * the rest use DisableSprite. Stars are centered on x 0 and wrap into lines of MaxLineCount when
 * that is above 1.
 */
using UnityEngine;

public class HeroStar : MonoBehaviour
{
    /// <summary>
    /// Collected once, including inactive children, in Awake or on the first refresh.
    /// </summary>
    private UISprite[] stars;
    private int mItemWidth = 40;
    private int mCount = 0;
    private int mDepth = 0;
    private int mMaxCount = 0;
    private int mMaxLineCount = 1;
    private int mDistance = 0;

    public string EnableSprite;
    public string DisableSprite;
    public int Count
    {
        get { return mCount; }
        set { mCount = value; RefreshPos(); }
    }
    public int ItemWidth
    {
        get { return mItemWidth; }
        set { mItemWidth = value; RefreshPos(); }
    }
    public int Depth
    {
        get { return mDepth; }
        set { mDepth = value; RefreshLayer(); }
    }
    public int MaxCount
    {
        get { return mMaxCount; }
        set { mMaxCount = value; RefreshPos(); }
    }

    public int MaxLineCount
    {
        get { return mMaxLineCount; }
        set { mMaxLineCount = value; RefreshPos(); }
    }

    public int Distance
    {
        get { return mDistance; }
        set { mDistance = value; RefreshPos(); }
    }

    private void Awake()
    {
        stars = this.GetComponentsInChildren<UISprite>(true);
    }
    public void Init()
    {
    }
    private void RefreshPos()
    {

        if (stars == null)
        {
            stars = this.GetComponentsInChildren<UISprite>(true);
        }
        // A Distance of 0 or less falls back to the item width as the spacing.
        var distance = mDistance > 0 ? mDistance : ItemWidth;
        var lineCount = mMaxLineCount > 1 ? mMaxLineCount : (mMaxCount > 0 ? mMaxCount : mCount);
        // With MaxLineCount 1, MaxCount 5 and spacing 40, the first star sits at -(5-1)*40/2 = -80
        // and the last at 80.
        float x = -(lineCount - 1) * distance / 2.0f;
        for (int i = 0, imax = stars.Length; i < imax; ++i)
        {
            // Stars past MaxCount are hidden, so with MaxCount 0 none are shown even if Count is
            // set.
            if (i < mMaxCount)
            {
                if (i < mCount)
                {
                    if (EnableSprite != string.Empty && mMaxCount > 0)
                    {
                        stars[i].spriteName = EnableSprite;
                    }
                }
                else
                {
                    if (EnableSprite != string.Empty)
                    {
                        stars[i].spriteName = DisableSprite;
                    }
                }
                stars[i].gameObject.SetActive(true);
                // With MaxLineCount 3, the fifth star (i 4) goes to column 1 of the second row,
                // one ItemWidth below the first row.
                var xpos = x + distance * (mMaxLineCount > 1 ? i % mMaxLineCount : i);
                var ypos = -(mMaxLineCount == 1 ? 0 : i / mMaxLineCount) * ItemWidth;
                stars[i].transform.localPosition = new Vector3(xpos, ypos, 0);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
            // Every sprite, shown or hidden, is sized to a square of ItemWidth.
            stars[i].width = ItemWidth;
            stars[i].height = ItemWidth;
        }
    }

    private void RefreshLayer()
    {
        if (stars == null)
        {
            stars = this.GetComponentsInChildren<UISprite>(true);
        }
        for (int i = 0, imax = stars.Length; i < imax; ++i)
        {
            stars[i].depth = mDepth;
        }
    }
}
