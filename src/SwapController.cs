/*
 * Pages an NGUI UIWrapContent one item at a time: CurIndex is the current page in a data list, and
 * each page is itemSize wide. Init must run first; its first call finds the panel and scroll view,
 * caches their starting x position and clip offset, and installs the drag and item handlers. Drags
 * and NextPage calls become SpringPanel moves, and when a spring ends the position and clip offset
 * are snapped to exact multiples of itemSize from the cached origin. Wrap slots get a
 * WrapItemPrefab instance on demand and the data entry at their real index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwapController : MonoBehaviour
{
    public UIWrapContent WrapContent;

    public GameObject WrapItemPrefab;

    public SwapAtEnd OnSwapAtEnd;

    public SpringStarted OnSpringStarted;

    public SpringFinished OnSpringFinished;

    public Vector2 HasDragEffectAtSides;

    public float NextPageThreshold = 0.1f;

    private bool isFirstTime = true;

    private int curIndex = 0;
    /// <summary>
    /// Drag effects are only rewritten when the scroll view started with DragEffect.None: spring is
    /// then allowed at the first page if HasDragEffectAtSides.x is non-zero and at the last if y is
    /// non-zero; when both are set the right-side check runs last and wins.
    /// </summary>
    public int CurIndex
    {
        get
        {
            return curIndex;
        }

        set
        {
            curIndex = value;

            if (!hasDragEffect)
            {
                if (this.hasLeftDragEffect)
                {
                    mScrollView.dragEffect = curIndex == 0
                        ? UIScrollView.DragEffect.MomentumAndSpring
                        : UIScrollView.DragEffect.None;
                }

                if (this.hasRightDragEffect)
                {
                    mScrollView.dragEffect = curIndex == totalCount - 1
                        ? UIScrollView.DragEffect.MomentumAndSpring
                        : UIScrollView.DragEffect.None;
                }
            }
        }
    }

    public int TotalCount
    {
        get
        {
            return totalCount;
        }
    }

    private int totalCount;

    private IList dataProvider;

    private UIPanel mPanel;

    private UIScrollView mScrollView;

    private float itemSize;

    private float lastStartDragPos;

    private float posXCached;

    private float clipOffsetXCached;

    private bool isEnd;

    private bool hasDragEffect;

    private bool hasLeftDragEffect;

    private bool hasRightDragEffect;

    private WrapItemBase wrapItem;

    /// <summary>
    /// Later calls only swap in new data and move from the current page to index; on the first call
    /// CurIndex already equals index, so no spring runs.
    /// </summary>
    public void Init(int index, IList data, bool resetPos = false)
    {
        if (isFirstTime)
        {
            this.mPanel = NGUITools.FindInParents<UIPanel>(WrapContent.gameObject);
            this.mScrollView = this.mPanel.GetComponent<UIScrollView>();

            this.hasDragEffect =
                !(this.mScrollView.dragEffect == UIScrollView.DragEffect.None);

            this.posXCached = this.mScrollView.transform.localPosition.x;
            this.clipOffsetXCached = (float)this.mPanel.clipOffset.x;

            this.itemSize = WrapContent.itemSize;

            InstallHandlers();

            isFirstTime = false;

            this.hasLeftDragEffect = !Mathf.Approximately(this.HasDragEffectAtSides.x, 0);
            this.hasRightDragEffect = !Mathf.Approximately(this.HasDragEffectAtSides.y, 0);
            this.CurIndex = index;
        }

        dataProvider = data;
        totalCount = data.Count;

        if (resetPos && this.mScrollView != null)
        {
            // resetPos returns the view to the cached origin without changing CurIndex.
            this.mScrollView.transform.localPosition =
                new Vector3(posXCached, this.mScrollView.transform.localPosition.y, this.mScrollView.transform.localPosition.z);
            this.mPanel.clipOffset = new Vector2(clipOffsetXCached, this.mPanel.clipOffset.y);

            WrapContent.SortBasedOnScrollMovement();
        }

        NextPages(index - CurIndex);
    }

    public void NextPages(int pages)
    {
        if (pages == 0)
        {
            return;
        }

        // The spring travels the full pages * itemSize even when the index is clamped;
        // OnSpringPanelFinish then snaps the view to the clamped CurIndex.
        CurIndex = Mathf.Clamp(CurIndex + pages, 0, totalCount - 1);
        WrapContent.minIndex = 0;
        WrapContent.maxIndex = totalCount - 1;
        ExcuteSpring(pages * this.itemSize);
    }

    public void NextPage(bool nextPage)
    {
        CheckWrapIndexs();

        // Next wraps from the last page to 0 and previous wraps from 0 to the last, while the
        // spring still moves one item in the chosen direction; data must not be empty, since the
        // modulo divides by totalCount.
        if (nextPage)
        {
            CurIndex++;
            CurIndex %= totalCount;

            ExcuteSpring(this.itemSize);
        }
        else
        {
            CurIndex--;
            if (CurIndex < 0)
            {
                CurIndex += totalCount;
            }

            ExcuteSpring(-this.itemSize);
        }
    }

    private void InstallHandlers()
    {
        this.WrapContent.onInitializeItem = OnInitializeItem;
        this.mScrollView.onDragStarted = OnDragStart;
        this.mScrollView.onDragFinished = OnDragFinish;
    }

    private void OnDragStart()
    {
        this.isEnd = CheckIsEnd(this.CurIndex);
        CheckWrapIndexs();

        this.lastStartDragPos = this.mScrollView.transform.localPosition.x;
    }

    private void CheckWrapIndexs()
    {
        // The first page limits wrapping to indices 0..1 and the end limits it to
        // CurIndex-1..CurIndex; on the last page with isEnd false no branch matches and the range
        // stays as it was.
        if (CurIndex == 0)
        {
            WrapContent.minIndex = 0;
            WrapContent.maxIndex = 1;
        }
        else if (CurIndex < totalCount - 1 && !isEnd)
        {
            WrapContent.minIndex = 0;
            WrapContent.maxIndex = totalCount - 1;
        }
        else if (isEnd)
        {
            WrapContent.minIndex = CurIndex - 1;
            WrapContent.maxIndex = CurIndex;
        }
    }

    private void OnDragFinish()
    {
        float delta = this.mScrollView.transform.localPosition.x - this.lastStartDragPos;

        // A leftward drag that began at the end raises OnSwapAtEnd.
        if (isEnd && delta < 0 && OnSwapAtEnd != null)
        {
            OnSwapAtEnd();
        }

        isEnd = false;

        if (delta > 0)
        {
            // Example with itemSize 100 and threshold 0.1: a drag of +30 gives 0.3 pages, so from
            // page 2 with entry 1 non-null the index becomes 1 and the spring delta is 30 - 100 =
            // -70, carrying the panel the remaining 70 to one full page; a drag of +5 springs back
            // by 5.
            float pages = delta / this.itemSize;
            if (pages > this.NextPageThreshold && CurIndex > 0)
            {
                int last = GetLastIndex(CurIndex);
                int step = CurIndex - last;

                CurIndex = last;

                ExcuteSpring(delta - this.itemSize * step);
            }
            else
            {
                ExcuteSpring(delta);
            }
        }
        else
        {
            // Mirror of the case above for leftward drags; a zero delta also lands here and
            // springs by 0.
            float pages = -delta / this.itemSize;
            if (pages > this.NextPageThreshold && CurIndex < totalCount - 1)
            {
                int next = GetNextIndex(CurIndex);
                int step = next - CurIndex;

                CurIndex = next;

                ExcuteSpring(this.itemSize * step + delta);
            }
            else
            {
                ExcuteSpring(delta);
            }
        }
    }

    private void ExcuteSpring(float delta)
    {
        if (OnSpringStarted != null)
        {
            OnSpringStarted();
        }

        // Positive delta moves the panel left, toward later pages; 30 is the spring strength.
        SpringPanel sp = SpringPanel.Begin(this.mPanel.gameObject, this.mPanel.transform.localPosition + delta * Vector3.left, 30);
        sp.onFinished = OnSpringPanelFinish;
    }

    private void OnSpringPanelFinish()
    {
        Vector3 temp = this.mScrollView.transform.localPosition;
        Vector2 clipOffsetTemp = this.mPanel.clipOffset;

        // Example: page 2 with itemSize 100 puts the scroll view at the cached x minus 200 and the
        // clip offset at the cached offset plus 200, the same amount in opposite directions.
        this.mScrollView.transform.localPosition = new Vector3(posXCached - CurIndex * this.itemSize, temp.y, temp.z);
        this.mPanel.clipOffset = new Vector2(clipOffsetXCached + CurIndex * this.itemSize, clipOffsetTemp.y);

        if (OnSpringFinished != null)
        {
            OnSpringFinished();
        }
    }

    protected virtual void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // A prefab instance is created only for an empty slot whose real index is below
        // totalCount.
        if (go.transform.childCount == 0 && this.WrapItemPrefab != null)
        {
            if (realIndex < totalCount)
            {
                var itemGO = Instantiate(this.WrapItemPrefab) as GameObject;
                GameUtils.MoveToParent(go.transform, itemGO.transform);
            }
        }

        WrapItemBase[] wrapBases = go.GetComponentsInChildren<WrapItemBase>(true);
        if (wrapBases != null && wrapBases.Length > 0)
        {
            // wrapItem keeps the first WrapItemBase of the most recently initialised slot; it is
            // drawn one depth above the panel and gets null for an index outside the data.
            this.wrapItem = wrapBases[0];
        }

        if (wrapItem && wrapBases != null && wrapBases.Length > 0)
        {
            this.wrapItem.SetPanelDepth(this.mPanel.depth + 1);
            if (realIndex < totalCount && realIndex >= 0)
            {
                var itemData = this.dataProvider[realIndex];
                this.wrapItem.SetData(itemData);
            }
            else
            {
                wrapItem.SetData(null);
            }
        }
    }

    private void OnDisable()
    {
        // Applies the same snap as OnSpringPanelFinish, so disabling mid-spring leaves the view on
        // the page CurIndex names.
        if (this.mScrollView != null)
        {
            Vector3 temp = this.mScrollView.transform.localPosition;
            Vector2 clipOffsetTemp = this.mPanel.clipOffset;

            this.mScrollView.transform.localPosition = new Vector3(posXCached - CurIndex * this.itemSize, temp.y, temp.z);
            this.mPanel.clipOffset = new Vector2(clipOffsetXCached + CurIndex * this.itemSize, clipOffsetTemp.y);
        }
    }

    public void OnDestroy()
    {
        if (wrapItem != null)
        {
            wrapItem.OnDestroy();
        }
    }

    private bool CheckIsEnd(int index)
    {
        // Example with data [a, b, null]: the last non-null entry is 1, so indices 1 and 2 are at
        // the end and index 0 is not; with all entries null only the last index counts.
        if (index >= totalCount - 1)
        {
            return true;
        }

        //有空的枪械 就不提前交换
        for (int i = totalCount - 1; i >= 0; i--)
        {
            if (dataProvider[i] != null)
            {
                return index >= i;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取上一项
    /// </summary>
    private int GetLastIndex(int index)
    {
        // Skips null entries and returns index itself when none is found, which makes the drag
        // step 0 and springs the view back.
        for (int i = index - 1; i >= 0; i--)
        {
            if (this.dataProvider[i] != null)
            {
                return i;
            }
        }

        return index;
    }

    /// <summary>
    /// 获取下一项
    /// </summary>
    private int GetNextIndex(int index)
    {
        // Same search, forward up to totalCount - 1.
        for (int i = index + 1; i < totalCount; i++)
        {
            if (this.dataProvider[i] != null)
            {
                return i;
            }
        }
        return index;
    }

    public delegate void SwapAtEnd();

    public delegate void SpringStarted();

    public delegate void SpringFinished();
}
