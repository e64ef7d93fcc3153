/*
 * A reward panel that lists drops in a grid above a receive button whose look follows a
 * three-value ReceiveState. SetData fills the grid from either a reward template id or a drop
 * list, stores the state and title, and refreshes the button. Pressing the button only forwards to
 * ReceiveBtnHandler; the state changes only when the caller calls SetData again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;

public class UIRewardBox : UIView
{
    public enum ReceiveState
    {
        CanNotReceive = 1,
        CanReceive = 2,
        Received = 3
    }

    private DropInfosDisplay dropInfosDisplay;
    private ReceiveState receiveState;
    private BtnColorGrayControl receiveBtnColorGrayCtr;    
    private Transform received;

    /// <summary>
    /// Optional callback run by the receive button. While it is null, pressing the button does
    /// nothing.
    /// </summary>
    public Action ReceiveBtnHandler = null;

    private UILabel titleLbl;
    public UIRewardBox(GameObject root)
    {
        ViewRoot = root;
    }

    #region 初始化

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        received = FindChild("ReceivedLbl").transform;
        receiveBtnColorGrayCtr = FindChildComponent<BtnColorGrayControl>("GetBtn");
        dropInfosDisplay = new DropInfosDisplay(FindChild("Grid"), true, true, RewardStyle.Normal
            , 108, true ,true);
        titleLbl = FindChildComponent<UILabel>("TitleLbl");
        AddMouseClickEvent(receiveBtnColorGrayCtr.gameObject, OnRecieve);
    }

    /// <summary>
    /// Received hides the button and shows the received label. The other two states show the
    /// button, enabled only for CanReceive.
    /// </summary>
    private void RefreshReceiveState()
    {
        if (receiveState == ReceiveState.Received)
        {
            receiveBtnColorGrayCtr.gameObject.SetActive(false);
            received.gameObject.SetActive(true);
        }
        else
        {
            received.gameObject.SetActive(false);
            receiveBtnColorGrayCtr.gameObject.SetActive(true);
            receiveBtnColorGrayCtr.IsEnabled = (receiveState == ReceiveState.CanReceive);
        }
    }

    public void AddUI(string uiNameType )
    {
        // Registers the receive button with UIModelLocator under the given key, using the same
        // click handler. OnInitComponents must have found the button first.
        UIModelLocator.Singleton.AddUI(uiNameType, new UIPointObject(receiveBtnColorGrayCtr.gameObject, OnRecieve,0.35f));
    }
    #endregion

    /// <summary>
    /// 显示具体奖励数据
    /// </summary>
    /// <param name="rewardTempId"></param>
    /// <param name="state"></param>
    public void SetData(int rewardTempId,ReceiveState state = ReceiveState.CanNotReceive, string title = "")
    {
        // Omitted arguments give a disabled button and an empty title. The grid takes a reward
        // template id here, while the other overload takes the drop list directly.
        dropInfosDisplay.Data = rewardTempId;
        receiveState = state;
        RefreshReceiveState();
        titleLbl.text = title;
    }

    public void SetData(List<DropInfoData> dropInfoDatas, ReceiveState state = ReceiveState.CanNotReceive, string title = "")
    {
        dropInfosDisplay.Data = dropInfoDatas;
        receiveState = state;
        RefreshReceiveState();
        titleLbl.text = title;
    }

    private void OnRecieve(object sender, EventArgs e)
    {
        if (ReceiveBtnHandler != null)
        {
            ReceiveBtnHandler();
        }
    }
}
