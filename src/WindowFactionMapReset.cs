/*
 * Shows a two-option choice of guild raid reset mode and sends the picked mode as a
 * CG_GUILD_RAID_RESET message. OnShow reads GuildModelLocator.resetType, ticks the matching
 * SelectBox (0 for current, 1 for last), and then installs change handlers. When one box is
 * ticked, its handler unticks the other box and sends that box's id. A GC_GUILD_RAID_RESET_SUCC
 * subscription is opened in OnInitComponents and closed in OnDestroy.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;

public class WindowFactionMapReset : UIWindow
{
    private SelectBox currentSelectBox;
    private SelectBox lastSelectBox;
    /// <summary>
    /// These flags mirror the boxes' IsSelect: they are set from resetType on each show and
    /// refreshed inside each change handler.
    /// </summary>
    private bool isCurrentSelected;
    private bool isLastSelected;
    private UILabel Label_Title;
    private UILabel Label_Current;
    private UILabel Label_Pre;
    private UILabel Label_ReseetDes;

    public WindowFactionMapReset()
    { 
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        Label_Title = this.FindChildComponent<UILabel>("Label_Title");
        Label_Title.text = Lang.GetValue(MoudleName.factionraid, "LabelTitle");
        Label_Current = this.FindChildComponent<UILabel>("Label_Current");
        Label_Current.text = Lang.GetValue(MoudleName.factionraid, "LabelCurrent");
        Label_Pre = this.FindChildComponent<UILabel>("Label_Pre");
        Label_Pre.text = Lang.GetValue(MoudleName.factionraid, "LabelPre");
        Label_ReseetDes = this.FindChildComponent<UILabel>("Label_ReseetDes");
        Label_ReseetDes.text = Lang.GetValue(MoudleName.factionraid, "LabelReseetDes");
        currentSelectBox = this.FindChildComponent<SelectBox>("SelectBoxCurrent");
        lastSelectBox = this.FindChildComponent<SelectBox>("SelectBoxLast");
        // The subscription lasts as long as the window object. The matching UnSubscribe in
        // OnDestroy must name the same message key and handler.
        Assets.Scripts.Core.Manager.NotificationManager.Instance.Subscribe("GC_GUILD_RAID_RESET_SUCC", GC_GUILD_RAID_RESET_SUCC);
        AddChildMouseClickEvent("IconButton_Exit", OnClose);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Assets.Scripts.Core.Manager.NotificationManager.Instance.UnSubscribe("GC_GUILD_RAID_RESET_SUCC", GC_GUILD_RAID_RESET_SUCC);
    }

    private void GC_GUILD_RAID_RESET_SUCC(Assets.Scripts.Core.Manager.MessageObject eb)
    {
        // The payload is cast to an object array, and a null payload returns at once.
        object[] temp = (object[])eb.MsgValue;

        if (temp == null)
        {
            return;
        }
    }

    private void OnClose(object sender, EventArgs e)
    {
        this.Hide();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Mode ids: 0 belongs to the current box and 1 to the last box. Any other resetType, for
        // example 2, leaves both boxes unticked and both flags false.
        int currentId = 0;
        int lastSecondId = 1;
        int currentResetType = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.resetType;
        isCurrentSelected = (currentResetType == currentId);
        isLastSelected = (currentResetType == lastSecondId);
        if (currentSelectBox != null)
        {
            currentSelectBox.IsSelect = isCurrentSelected;
            // The handler is assigned, not added, so reopening the window replaces the handler
            // from the previous show instead of stacking copies. Unticking a box only updates its
            // flag and sends nothing.
            currentSelectBox.OnChange = (i) =>
            {
                isCurrentSelected = currentSelectBox.IsSelect;

                if (currentSelectBox.IsSelect)
                {
                    lastSelectBox.IsSelect = false;
                }

                // Ticking current clears the last box first and then sends id 0.
                if (currentSelectBox.IsSelect)
                {
                    Assets.Scripts.Game.Message.Message.GuildraidCGMessage.CG_GUILD_RAID_RESET(currentId);
                }
            };
        }
        if (lastSelectBox != null)
        {
            lastSelectBox.IsSelect = isLastSelected;
            // This handler is also replaced on each show, and the lambda captures the local ids
            // set in this OnShow call.
            lastSelectBox.OnChange = (i) =>
            {
                isLastSelected = lastSelectBox.IsSelect;

                // Ticking last clears current and then sends id 1, because lastSecondId (1)
                // differs from currentId (0).
                if (lastSelectBox.IsSelect)
                {
                    currentSelectBox.IsSelect = false;
                    if (lastSecondId != currentId)
                    {
                        Assets.Scripts.Game.Message.Message.GuildraidCGMessage.CG_GUILD_RAID_RESET(lastSecondId);
                    }
                    else
                    {
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "resetNow"));
                        currentSelectBox.IsSelect = true;
                        lastSelectBox.IsSelect = false;
                    }

                }
            };
        }
    }
}
