/*
 * Counts down a TimeSpan on a UILabel. StartTimeOut shows the label and runs a coroutine on a
 * DelegateCoroutine added to the label's object, created once and reused; each second it subtracts
 * one second and rewrites the text through the TimeRemain setter in the chosen style. At zero it
 * optionally hides and then calls OnTimeout, and Hide stops the countdown.
 */
using System;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

public class TimeOutItem
{
    private TimeSpan timeRemain;

    /// <summary>
    /// Defaults to Normal until SetTimeStyle is called; the style applies from the next TimeRemain
    /// assignment.
    /// </summary>
    private TimeStyle timeStyle;

    private readonly UILabel timeRemainLbl;

    private readonly TimeSpan oneSecond;

    private readonly bool autoHide;

    private DelegateCoroutine delegateCoroutine;

    /// <summary>
    /// 显示样式
    /// </summary>
    public enum TimeStyle
    {
        Normal,
        Detail
    }

    /// <summary>
    /// 超时回调
    /// </summary>
    public Action OnTimeout;

    public TimeOutItem(UILabel timeLbl, bool autoHide = true)
    {
        this.timeRemainLbl = timeLbl;

        this.oneSecond = new TimeSpan(0, 0, 1);

        this.autoHide = autoHide;
    }

    public void SetTimeStyle(TimeStyle style)
    {
        this.timeStyle = style;
    }

    public TimeSpan TimeRemain
    {
        set
        {
            this.timeRemain = value;

            // Normal uses the shared GameUtils formatting; Detail joins days, hours, minutes and
            // seconds with localised unit words.
            if (this.timeStyle == TimeStyle.Normal)
            {
                this.timeRemainLbl.text = GameUtils.ConvertTimeSpanToString(this.timeRemain);
            }
            else
            {
                // 3天8时3分6秒
                string text = this.timeRemain.Days + Assets.Scripts.Game.UI.Lang.GetValue(Assets.Scripts.Game.UI.MoudleName.common, "textTian") + this.timeRemain.Hours + Assets.Scripts.Game.UI.Lang.GetValue(Assets.Scripts.Game.UI.MoudleName.common, "textXiaoShi") + this.timeRemain.Minutes + Assets.Scripts.Game.UI.Lang.GetValue(Assets.Scripts.Game.UI.MoudleName.common, "textFen") + this.timeRemain.Seconds + Assets.Scripts.Game.UI.Lang.GetValue(Assets.Scripts.Game.UI.MoudleName.common, "textMiao");
                this.timeRemainLbl.text = text;
            }
        }
        get
        {
            return this.timeRemain;
        }
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void StartTimeOut(TimeSpan initSpan)
    {
        this.TimeRemain = initSpan;

        this.timeRemainLbl.enabled = true;

        if (this.delegateCoroutine == null)
        {
            this.delegateCoroutine =
                this.timeRemainLbl.gameObject.AddComponent<DelegateCoroutine>();
        }

        // Stopping first means a restart replaces any running countdown instead of adding a second
        // one.
        delegateCoroutine.StopAllCoroutines();
        delegateCoroutine.StartCoroutine(StartMoniter());
    }

    private System.Collections.IEnumerator StartMoniter()
    {
        // Example: 2.5 seconds waits twice, leaving 0.5, then shows zero; a start below one second
        // skips the wait, so the timeout runs inside StartTimeOut.
        while (TimeRemain.TotalSeconds >= 1)
        {
            yield return new WaitForSeconds(1);
            this.TimeRemain = this.TimeRemain.Subtract(this.oneSecond);
        }

        this.TimeRemain = new TimeSpan(0, 0, 0);

        if (this.autoHide)
        {
            Hide();
        }

        if (OnTimeout != null)
        {
            OnTimeout();
        }
    }

    public void Hide()
    {
        if (this.timeRemainLbl != null)
        {
            this.timeRemainLbl.enabled = false;
        }

        if (this.delegateCoroutine != null)
        {
            this.delegateCoroutine.StopAllCoroutines();
        }
    }
}
