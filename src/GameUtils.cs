using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by the windows: delayed calls, re-parenting, gold-cost confirmation,
/// panel depths, resource clean-up and time text.
/// </summary>
public static class GameUtils
{
    public delegate void CostGoldConfirmDelegate();

    private static readonly string[] ChinaDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

    /// <summary>
    /// Calls func once after delay seconds; the timer releases itself after firing and can be
    /// cancelled with DelayManager.Instance.Destroy.
    /// </summary>
    public static Timer DelayExcute(float delay, DelayManager.Callback func)
    {
        Timer timer = DelayManager.Instance.Create(func, true);
        timer.Start(delay);
        return timer;
    }

    /// <summary>
    /// Puts child under parent, keeping the child's local position, rotation, scale and the
    /// parent's layer.
    /// </summary>
    public static void MoveToParent(Transform parent, Transform child)
    {
        Vector3 pos = child.localPosition;
        Quaternion rot = child.localRotation;
        Vector3 scale = child.localScale;
        child.parent = parent;
        child.localPosition = pos;
        child.localRotation = rot;
        child.localScale = scale;
        child.gameObject.layer = parent.gameObject.layer;
    }

    public static void DestroryChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Asks before spending gold when the player has the confirmation switched on; otherwise runs
    /// ok at once.
    /// </summary>
    public static void CostGoldConfirm(string content, string title, CostGoldConfirmDelegate ok)
    {
        if (!SettingManager.Singleton.OpenCostGoldConfirm)
        {
            ok();
            return;
        }
        TipManager.Instance.Alert(-1, content, true, isOk =>
        {
            if (isOk)
            {
                ok();
            }
        }, null, null, title);
    }

    /// <summary>
    /// Highest widget depth under go.
    /// </summary>
    public static int GetMaxLayer(GameObject go)
    {
        int max = 0;
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            max = Math.Max(max, widget.depth);
        }
        return max;
    }

    /// <summary>
    /// Raises every panel under root above the given depth, keeping their order.
    /// </summary>
    public static void AdjustPanelDepth(GameObject root, int depth)
    {
        UIPanel[] panels = root.GetComponentsInChildren<UIPanel>(true);
        Array.Sort(panels, (l, r) => l.depth.CompareTo(r.depth));
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].depth = depth + 1 + i;
        }
    }

    public static void ClearResource()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public static void ClearModelResource()
    {
        ClearResource();
    }

    /// <summary>
    /// 1 to 10 as Chinese numerals, then tens and units ("十一", "二十").
    /// </summary>
    public static string GetChinaNumber(int number)
    {
        if (number <= 10)
        {
            return number < 0 ? number.ToString() : ChinaDigits[number];
        }
        if (number < 20)
        {
            return ChinaDigits[10] + ChinaDigits[number % 10];
        }
        if (number < 100)
        {
            return ChinaDigits[number / 10] + ChinaDigits[10] + (number % 10 == 0 ? string.Empty : ChinaDigits[number % 10]);
        }
        return number.ToString();
    }

    /// <summary>
    /// Position of key in the dictionary's enumeration order, or -1.
    /// </summary>
    public static int GetIndexFromDictionary<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key)
    {
        int index = 0;
        foreach (TKey k in dict.Keys)
        {
            if (EqualityComparer<TKey>.Default.Equals(k, key))
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    public static void GetTimeFromSeconds(long seconds, out int day, out int hour, out int minute, out int second)
    {
        day = (int)(seconds / 86400);
        hour = (int)(seconds % 86400 / 3600);
        minute = (int)(seconds % 3600 / 60);
        second = (int)(seconds % 60);
    }

    public static bool IsSameDay(DateTime left, DateTime right)
    {
        return left.Date == right.Date;
    }

    public static string ConvertTimeSpanToString(TimeSpan span)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    /// <summary>
    /// A server (Java) timestamp in milliseconds as local time.
    /// </summary>
    public static DateTime ConvertFromJavaTimestamp(long time)
    {
        return TimeUtils.GET_DATETIME(time);
    }

    public static string GetTimeUntilNow(long time)
    {
        return GetTimeUntilNow(TimeUtils.GET_DATETIME(time));
    }

    /// <summary>
    /// How long ago, in the largest whole unit (days, hours, minutes).
    /// </summary>
    public static string GetTimeUntilNow(DateTime time)
    {
        TimeSpan span = TimeUtils.GET_DATETIME(TimeUtils.GetServerTimeStampNow) - time;
        return TimeUtils.InLargestUnit(span, "daysAgo", "hoursAgo", "minutesAgo");
    }
}
