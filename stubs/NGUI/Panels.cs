// Stands in for NGUI's panels and layout (UIDrawCall, UIPanel, UIScrollView, UIDragScrollView, SpringPanel, UIGrid, UITable, UIWrapContent, UICenterOnChild): clip region, scrolling and child layout as plain transform moves.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panels, scroll views, springs and layouts here work by moving plain transforms and clip offsets.
/// Press and drag on a UIDragScrollView reach UIScrollView.Press and Drag, which move the panel and
/// shift its clip offset back by the same amount. On release, the scroll view may hand the panel to
/// SpringPanel, and UIScrollView.Update waits for that spring to finish before it runs
/// onStoppedMoving. UIWrapContent takes over the panel's onClipMove handler, and UICenterOnChild
/// adds itself to onDragFinished to follow those moves.
/// </summary>
public class UIDrawCall
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// <summary>
/// A clipped area. baseClipRegion is (centre x, centre y, width, height) in the panel's space;
/// the visible region is that shifted by clipOffset. Setting clipOffset runs onClipMove.
/// </summary>
public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion;

    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private Vector2 mClipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    /// <summary>The visible region; an unclipped panel sees the whole screen.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (clipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
            return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w);
        }
    }

    public float width { get { return finalClipRegion.z; } }

    public float height { get { return finalClipRegion.w; } }

    /// <summary>Corners of the visible region in the panel's space: bottom-left, top-left, top-right, bottom-right.</summary>
    public override Vector3[] localCorners
    {
        get
        {
            Vector4 c = finalClipRegion;
            float x0 = c.x - c.z * 0.5f, y0 = c.y - c.w * 0.5f, x1 = c.x + c.z * 0.5f, y1 = c.y + c.w * 0.5f;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    /// <summary>How far the visible region must move so it stays inside the content [min, max] (or the content inside it when smaller, kept at the top-left).</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 c = finalClipRegion;
        return new Vector3(Constrain(c.x - c.z * 0.5f, c.z, min.x, max.x, true), Constrain(c.y - c.w * 0.5f, c.w, min.y, max.y, false), 0f);
    }

    private static float Constrain(float clipMin, float clipSize, float min, float max, bool lowSide)
    {
        if (max - min < clipSize) return lowSide ? min - clipMin : max - (clipMin + clipSize);
        if (clipMin < min) return min - clipMin;
        if (clipMin + clipSize > max) return max - (clipMin + clipSize);
        return 0f;
    }
}

/// <summary>
/// Moves its panel (transform and clip offset together) as the touch drags, and keeps the content in view.
/// Drag deltas are taken as panel-space units. CheckBound/SetRange keep the panel's local y within a range.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public UIScrollBar horizontalScrollBar;
    public UIScrollBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;
    public Vector3 currentMomentum = Vector3.zero;
    public bool CheckBound;

    private UIPanel mPanel;
    private bool mPressed;
    private bool mDragStarted;
    private bool mNotifyStop;
    private float mRangeMin;
    private float mRangeMax;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    /// <summary>Bounds of the widgets under the panel, in the panel's space.</summary>
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    public virtual bool shouldMoveHorizontally { get { return canMoveHorizontally && Mathf.RoundToInt(bounds.size.x - panel.width) > 0; } }

    public virtual bool shouldMoveVertically { get { return canMoveVertically && Mathf.RoundToInt(bounds.size.y - panel.height) > 0; } }

    /// <summary>The range the panel's local y is held in while CheckBound is set.</summary>
    public void SetRange(int min, int max)
    {
        mRangeMin = min;
        mRangeMax = max;
    }

    /// <summary>Shifts the content by relative: the panel moves and its clip offset moves back, so the visible area stays put.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
        UpdateScrollbars();
    }

    /// <summary>Places the content by its pivot: 0,0 shows its left/top edge, 1,1 its right/bottom edge.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        Bounds b = bounds;
        if (b.size.x == 0f && b.size.y == 0f) return;
        Vector4 c = panel.finalClipRegion;
        float hw = c.z * 0.5f, hh = c.w * 0.5f;
        Vector3 rel = Vector3.zero;
        if (canMoveHorizontally) rel.x = c.x - Mathf.Lerp(b.min.x + hw, b.max.x - hw, x);
        if (canMoveVertically) rel.y = c.y - Mathf.Lerp(b.max.y - hh, b.min.y + hh, y);
        MoveRelative(rel);
        if (updateScrollbars) UpdateScrollbars();
    }

    public void ResetPosition()
    {
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

    /// <summary>Moves (or springs) the content back so the visible area stays within it.</summary>
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        if (b.size.x == 0f && b.size.y == 0f) return false;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal || !canMoveHorizontally) constraint.x = 0f;
        if (!vertical || !canMoveVertically) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (instant) MoveRelative(-constraint);
        else SpringPanel.Begin(panel.gameObject, transform.localPosition - constraint, 13f);
        return true;
    }

    public void UpdateScrollbars()
    {
        if (horizontalScrollBar == null && verticalScrollBar == null) return;
        Bounds b = bounds;
        Vector4 c = panel.finalClipRegion;
        if (horizontalScrollBar != null) SetBar(horizontalScrollBar, c.x - c.z * 0.5f - b.min.x, b.size.x, c.z);
        if (verticalScrollBar != null) SetBar(verticalScrollBar, b.max.y - (c.y + c.w * 0.5f), b.size.y, c.w);
    }

    private static void SetBar(UIScrollBar bar, float shown, float content, float view)
    {
        bar.barSize = content > view ? view / content : 1f;
        bar.value = content > view ? shown / (content - view) : 0f;
    }

    /// <summary>
    /// A SpringPanel already running on the panel is left enabled by a new press, so it keeps
    /// easing toward its old target during the new drag. NGUI's UIScrollView.Press disables the
    /// spring when the scroll view is pressed.
    /// </summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mPressed = true;
            mDragStarted = false;
            currentMomentum = Vector3.zero;
            return;
        }
        mPressed = false;
        if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds(false);
        if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null) onDragFinished();
            mNotifyStop = true;
        }
    }

    /// <summary>Moves by UICamera.currentTouch.delta along the allowed axes.</summary>
    public void Drag()
    {
        if (!mPressed || panel == null) return;
        Vector2 d = UICamera.currentTouch != null ? UICamera.currentTouch.delta : Vector2.zero;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        Vector3 offset = Vector3.zero;
        if (canMoveHorizontally) offset.x = d.x;
        if (canMoveVertically) offset.y = d.y;
        if (CheckBound)
        {
            float y = transform.localPosition.y + offset.y;
            if (y > mRangeMax) offset.y = mRangeMax - transform.localPosition.y;
            if (y < mRangeMin) offset.y = mRangeMin - transform.localPosition.y;
        }
        // currentMomentum is only recorded here and zeroed on press and on stop. Nothing moves the
        // panel after release, unlike NGUI, whose scroll view keeps coasting on its momentum in
        // LateUpdate. So here onStoppedMoving fires on the first Update after release when no
        // spring is running.
        currentMomentum = offset;
        MoveRelative(offset);
        // With MomentumAndSpring the content can be dragged any distance past its bounds at full
        // speed, and it only springs back on release. NGUI halves the move and the momentum while
        // the drag is outside the bounds.
        if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
        if (onMomentumMove != null) onMomentumMove();
    }

    public void Scroll(float delta)
    {
        if (!enabled || panel == null) return;
        // Each wheel step moves the content at once along one axis: the vertical axis when
        // vertical movement is allowed, otherwise the horizontal one. A delta of 0.1 gives 2.5
        // panel units. NGUI instead adds delta times scrollWheelFactor to a pending amount that
        // LateUpdate applies as momentum.
        float step = delta * 25f;
        MoveRelative(canMoveVertically ? new Vector3(0f, step, 0f) : new Vector3(step, 0f, 0f));
        if (restrictWithinPanel) RestrictWithinBounds(true);
    }

    protected void Update()
    {
        if (!mNotifyStop || mPressed) return;
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null && sp.enabled) return;
        mNotifyStop = false;
        currentMomentum = Vector3.zero;
        if (onStoppedMoving != null) onStoppedMoving();
    }
}

/// <summary>Passes press, drag and scroll on the object to its scroll view (found in the parents when unset).</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private UIScrollView Find()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        return scrollView;
    }

    protected void OnPress(bool pressed)
    {
        if (enabled && Find() != null) scrollView.Press(pressed);
    }

    protected void OnDrag(Vector2 delta)
    {
        if (enabled && Find() != null) scrollView.Drag();
    }

    protected void OnScroll(float delta)
    {
        if (enabled && Find() != null) scrollView.Scroll(delta);
    }
}

/// <summary>Eases a panel's local position to target (moving its clip offset back), then runs onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    protected void Update()
    {
        float t = 1f - Mathf.Exp(-strength * RealTime.deltaTime);
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(t));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= after.x - before.x;
            co.y -= after.y - before.y;
            panel.clipOffset = co;
        }
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.UpdateScrollbars();
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                current = this;
                onFinished();
                current = null;
            }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Lays out its (active) children in cells of cellWidth x cellHeight, maxPerLine to a line (0: one line),
/// from the top-left; at Start, on Reposition, and on the next Update after repositionNow is set.
/// </summary>
/// <summary>What grids and tables share: which children they lay out, in what order, and when.</summary>
public abstract class UILayout : UIWidgetContainer
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public delegate void OnReposition();

    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    bool mReposition;
    /// <summary>Lays the children out on the next Update; setting it enables a disabled layout, as NGUI does.</summary>
    public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }
    public OnReposition onReposition;

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (!mReposition) return;
        mReposition = false;
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    public abstract void Reposition();
}

public class UIGrid : UILayout
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public override void Reposition()
    {
        List<Transform> list = GetChildList();
        int maxX = 0, maxY = 0;
        for (int i = 0; i < list.Count; i++)
        {
            int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
            int x = arrangement == Arrangement.Horizontal ? a : b, y = arrangement == Arrangement.Horizontal ? b : a;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            Vector3 shift = new Vector3(Mathf.Lerp(0f, maxX * cellWidth, po.x), Mathf.Lerp(-maxY * cellHeight, 0f, po.y), 0f);
            foreach (Transform t in list) t.localPosition -= shift;
        }
        if (keepWithinPanel)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null) sv.RestrictWithinBounds(true);
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>
/// Lays out its (active) children by their widget bounds, columns to a row (0: one row), rows going down
/// (or up), each cell padded; at Start, on Reposition, and on the next Update after repositionNow is set.
/// </summary>
public class UITable : UILayout
{
    public enum Direction { Down, Up }

    public int columns;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;

    public override void Reposition()
    {
        List<Transform> list = GetChildList();
        int n = list.Count, cols = columns > 0 ? columns : Mathf.Max(1, n), rows = (n + cols - 1) / cols;
        Bounds[] bs = new Bounds[n];
        float[] colW = new float[cols], rowH = new float[Mathf.Max(1, rows)];
        for (int i = 0; i < n; i++)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
            Vector3 s = list[i].localScale;
            b = new Bounds(Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
            bs[i] = b;
            colW[i % cols] = Mathf.Max(colW[i % cols], b.size.x + padding.x * 2f);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], b.size.y + padding.y * 2f);
        }
        float totalW = 0f, totalH = 0f;
        foreach (float w in colW) totalW += w;
        foreach (float h in rowH) totalH += h;
        for (int i = 0; i < n; i++)
        {
            float x = 0f, y = 0f;
            for (int c = 0; c < i % cols; c++) x += colW[c];
            for (int r = 0; r < i / cols; r++) y += rowH[r];
            Vector3 p = list[i].localPosition;
            p.x = x + padding.x - bs[i].min.x;
            p.y = direction == Direction.Down ? -y - padding.y - bs[i].max.y : y + padding.y - bs[i].min.y;
            list[i].localPosition = p;
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            Vector3 shift = new Vector3(Mathf.Lerp(0f, totalW, po.x), Mathf.Lerp(-totalH, 0f, po.y), 0f);
            foreach (Transform t in list) t.localPosition -= shift;
        }
        if (keepWithinPanel)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null) sv.RestrictWithinBounds(true);
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>
/// Keeps a few children itemSize apart along the scroll view's axis and, as the panel moves, moves those
/// that leave the view to the other end (within minIndex..maxIndex unless both are equal), handing each
/// moved item to onInitializeItem(go, wrapIndex, realIndex) with realIndex = position / itemSize.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;
    public bool hideInactive;
    public OnInitializeItem onInitializeItem;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal;
    protected List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mPanel != null) mPanel.onClipMove = OnMove;
    }

    protected virtual void OnMove(UIPanel panel) { WrapContent(); }

    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null) return false;
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return mHorizontal || mScroll.movement == UIScrollView.Movement.Vertical;
    }

    private void Collect()
    {
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; i++)
        {
            Transform t = mTrans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) mChildren.Add(t);
        }
    }

    /// <summary>Orders the children by their place along the axis and sets them itemSize apart from 0.</summary>
    public void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView()) return;
        Collect();
        if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        ResetChildPositions();
    }

    protected void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    public void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0) return;
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        for (int i = 0; i < 4; i++) corners[i] = mTrans.InverseTransformPoint(corners[i]);
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        bool bounded = minIndex != maxIndex;
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
            if (shift == 0f) continue;
            if (mHorizontal) pos.x += shift; else pos.y += shift;
            int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
            if (bounded && (realIndex < minIndex || realIndex > maxIndex)) continue;
            t.localPosition = pos;
            UpdateItem(t, i);
        }
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem == null) return;
        int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
        onInitializeItem(item.gameObject, index, realIndex);
    }
}

/// <summary>Springs the scroll view so the child of this object nearest the panel's centre is centred, then reports it through onCenter.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;

    private UIScrollView mScrollView;
    private GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    protected void Start() { Recenter(); }

    private void OnDragFinished()
    {
        if (enabled) Recenter();
    }

    public void Recenter()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null) return;
            mScrollView.onDragFinished += OnDragFinished;
        }
        UIPanel panel = mScrollView.panel;
        if (panel == null) return;
        Vector3[] corners = panel.worldCorners;
        Vector3 center = (corners[0] + corners[2]) * 0.5f;
        Transform closest = null;
        float best = float.MaxValue;
        // The child is picked by its distance to the panel centre alone. NGUI's Recenter first
        // offsets that picking point by the scroll view's current momentum and then zeroes the
        // momentum.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = t;
            }
        }
        CenterOn(closest, center);
    }

    public void CenterOn(Transform target)
    {
        if (mScrollView == null || mScrollView.panel == null) return;
        Vector3[] corners = mScrollView.panel.worldCorners;
        CenterOn(target, (corners[0] + corners[2]) * 0.5f);
    }

    private void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target == null || mScrollView == null) return;
        mCenteredObject = target.gameObject;
        Transform pt = mScrollView.panel.transform;
        Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(panelCenter);
        if (!mScrollView.canMoveHorizontally) offset.x = 0f;
        if (!mScrollView.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(pt.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}

/// <summary>Centres this item in the UICenterOnChild of its parents when clicked.</summary>
public class UICenterOnClick : MonoBehaviour
{
    private void OnClick()
    {
        // When there is no UICenterOnChild among the parents, a click does nothing here. NGUI's
        // UICenterOnClick, finding none, springs a clipped parent panel itself so the item is
        // centred.
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}
