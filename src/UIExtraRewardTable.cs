/*
 * Draws a two-column table of integer keys and values under a title, used for extra reward
 * thresholds. SetData sorts the keys, reuses the UIExtraRewardTableItem rows it has already
 * created, creates more when needed and hides the surplus. It then repositions the grid and
 * resizes the background. Rows are kept for the table's life, so the pool only grows.
 */
using Assets.Scripts.Core.World.UI;
using System.Collections.Generic;

/// <summary>
/// 额外奖励界面，包括关卡奖励，日常副本的总伤害奖励与总层数奖励
/// </summary>
public class UIExtraRewardTable : UIView
{
    private const float Interval = 57;
    private readonly List<UIExtraRewardTableItem> extraRewardTableItems = new List<UIExtraRewardTableItem>();
    private UIGrid grid;
    private UILabel titleLbl;
    private UILabel keyLbl;
    private UILabel valLbl;
    private UISprite bgSp;

    public UIExtraRewardTable()
    {
        Load("ActiveRaid/UIExtraRewardTable");
    }

    /// <summary>
    /// Wraps an existing object instead of loading the prefab, as WindowActivityMission does.
    /// </summary>
    public UIExtraRewardTable(UnityEngine.GameObject root)
    {
        ViewRoot = root;
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        grid = this.FindChildComponent<UIGrid>("Grid");
        titleLbl = this.FindChildComponent<UILabel>("Title");
        keyLbl = this.FindChildComponent<UILabel>("Key");
        valLbl = this.FindChildComponent<UILabel>("Value");
        bgSp=this.FindChildComponent<UISprite>("Bg");
    }

    /// <summary>
    /// 刷新奖励表格
    /// </summary>
    /// <param name="pairs">其长度决定了刷新的UIExtraRewardTableItem的个数</param>
    /// <param name="title"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetData(Dictionary<int, int> pairs, string title = "", string key = "", string value = "")
    {
        // An empty argument leaves the matching label unchanged, so callers can update only the
        // rows.
        if (title != string.Empty)
            titleLbl.text = title;
        if (key != string.Empty)
            keyLbl.text = key;
        if (value != string.Empty)
            valLbl.text = value;

        int oldCnt = extraRewardTableItems.Count; // 记录旧的item数目
        int newCnt = 0; // 新的item数目

        // Keys are copied and sorted ascending, so rows appear from the smallest key up whatever
        // the dictionary order.
        List<int> keys = new List<int>(pairs.Keys);
        keys.Sort(Compare);

        foreach (int key1 in keys)
        {
            // The first oldCnt keys reuse existing rows and re-activate any that an earlier,
            // shorter call hid.
            if (newCnt < oldCnt)
            {
                // 不需要创建新的对象
                UIExtraRewardTableItem item = extraRewardTableItems[newCnt];
                item.ViewRoot.SetActive(true);
                item.SetData(key1, pairs[key1]);
            }
            else
            {
                // 需要创建新的对象
                UIExtraRewardTableItem item = new UIExtraRewardTableItem();
                // New rows are parented to the grid so that Reposition lays them out.
                GameUtils.MoveToParent(grid.transform, item.ViewRoot.transform);
                item.SetData(key1, pairs[key1]);
                extraRewardTableItems.Add(item);
            }

            newCnt++;
        }

        // With 5 rows from before and 3 keys now, rows 3 and 4 are hidden but kept for reuse.
        if (newCnt < oldCnt)
        {
            // 多余的item要隐藏
            for (int i = newCnt; i < oldCnt; i++)
            {
                UIExtraRewardTableItem item = extraRewardTableItems[i];
                item.ViewRoot.SetActive(false);
            }
        }
        grid.Reposition();
        // Height grows by 40 per visible row plus one: 3 rows give 250 + 40 * 4 = 410, and an
        // empty dictionary gives 290.
        bgSp.height = (250+40*(newCnt+1));
    }

    private int Compare(int left, int right)
    {
        // Plain ascending integer order.
        return left.CompareTo(right);
    }
}
// 额外奖励表格的item
public class UIExtraRewardTableItem : UIView
{
    private UILabel keyLbl;
    private UILabel valueLbl;

    public UIExtraRewardTableItem()
    {
        Load("ActiveRaid/UIExtraRewardTableItem");
    }

    public UIExtraRewardTableItem(UnityEngine.GameObject root)
    {
        ViewRoot = root;
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        keyLbl = this.FindChildComponent<UILabel>("Key");
        valueLbl = this.FindChildComponent<UILabel>("Value");
    }

    /// <summary>
    /// Both numbers are shown as plain decimal text.
    /// </summary>
    public void SetData(int key, int value)
    {
        keyLbl.text = key.ToString();
        valueLbl.text = value.ToString();
    }
}
