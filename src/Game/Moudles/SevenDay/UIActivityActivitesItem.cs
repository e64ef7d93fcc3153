/*
 * Renders one row of an activity list from an ActivityDestMsgData and turns clicks on its button
 * into requests. OnInitComponents finds the child widgets once. OnData reads the first goal in
 * destInfos and asks ActivitysManager whether it is an exchange goal. It then shows either the
 * task layout (rewards, progress, and a status button or state tag) or the exchange layout (cost
 * on the left, reward on the right). OnClickGet relies on the activityMsgData, isExchange and
 * rewardTemplate fields that OnData sets, so OnData must run before any click.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Activitys;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.SevenDay
{
    class UIActivityActivitesItem : ListItem
    {
        private UILabel itemNameLabel;
        private UILabel progressLabel;
        private SimpleButton getBtn;
        private ActivityDestMsgData activityMsgData;
        /// <summary>
        /// True once the clip panels under Task have been given a depth above the enclosing scroll
        /// panel, so that work happens on the first OnData only.
        /// </summary>
        private bool isInitDepth = false;
        /// <summary>
        /// Set by OnData from GetConditionType; it picks the layout there and the branch taken in
        /// OnClickGet.
        /// </summary>
        private bool isExchange;
        private GameObject taskRoot;
        private DropInfosDisplay rewardDisplay;
        private GameObject stateObj;
        private UILabel stateLabel;
        private GameObject exchangeRoot;
        private DropInfosDisplay leftDisplay;
        private DropInfosDisplay rightDisplay;
        private UIRewardItem rewardItem;
        /// <summary>
        /// Looked up in OnData from rewardId and may be null, in which case no rewards are shown
        /// and OnClickGet skips the selection window.
        /// </summary>
        private RewardTemplate rewardTemplate;

        public UIActivityActivitesItem()
        {
            Load("Activitys/UIActivityCommonItem");
        }

        /// <summary>
        /// Rows are keyed by the goal id of their data.
        /// </summary>
        public override int getKey()
        {
            return activityMsgData.destId;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemNameLabel = FindChildComponent<UILabel>("Label_ItemName");
            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            progressLabel = FindChildComponent<UILabel>("Label_Progress");
            taskRoot = FindChild("Task");
            rewardDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), false, true, RewardStyle.Normal, 92, true, true);
            stateObj = FindChild("State");
            stateLabel = FindChildComponent<UILabel>("Label_State");
            exchangeRoot = FindChild("Exchange");
            leftDisplay = new DropInfosDisplay(FindChild("LeftItems"), false, true, RewardStyle.Normal, 92, true, true);
            rightDisplay = new DropInfosDisplay(FindChild("RightItems"), false, true, RewardStyle.Normal, 92, true, true);
            // Cleared so that the next OnData applies the panel depth again to the components just
            // found.
            isInitDepth = false;

            UIView.AddMouseClickEvent(getBtn.gameObject, OnClickGet);
        }

        protected override void OnData()
        {
            base.OnData();

            // Data must be an ActivityDestMsgData with at least one entry in destInfos, or the
            // next line throws; only the first entry is read anywhere in this class.
            activityMsgData = Data as ActivityDestMsgData;
            CarnivalDestInfo destInfo = activityMsgData.destInfos[0];
            string btnLable = string.Empty;
            string progressLable = string.Empty;
            bool needShowCondition = false;
            // Besides returning whether the goal is an exchange, this fills in the button text and
            // the prefix used for the progress text.
            isExchange = ActivitysManager.Singleton.GetConditionType(destInfo.destType, ref btnLable, ref progressLable, ref needShowCondition);
            // On the first call only, each UIPanel under Task, inactive ones included, gets a
            // depth one above the enclosing scroll panel so it draws over it.
            if (!isInitDepth)
            {
                isInitDepth = true;
                UIPanel scrollPanel = ViewRoot.GetComponentInParent<UIPanel>();
                UIPanel[] clipPanels = taskRoot.GetComponentsInChildren<UIPanel>(true);
                foreach (UIPanel clipPanel in clipPanels)
                {
                    clipPanel.depth = scrollPanel.depth + 1;
                }
            }

            itemNameLabel.text = destInfo.destDesc;
            long reqNum = destInfo.destReqNum;
            // Progress is hidden when the goal has no required count.
            progressLabel.gameObject.SetActive(reqNum != 0);
            long gotNum = destInfo.destGotNum;
            // The shown count is clamped to the requirement, so 7 done of 5 needed is shown as
            // "prefix:(5/5)".
            gotNum = gotNum > reqNum ? reqNum : gotNum;
            progressLabel.text = string.Format("{0}:({1}/{2})", progressLable, gotNum, reqNum);
            taskRoot.SetActive(!isExchange);
            exchangeRoot.SetActive(isExchange);
            rewardTemplate = RewardManager.Instance.GetRewardTemplateById(activityMsgData.rewardId);
            if(!isExchange)
            {
                if (rewardTemplate != null)
                {
                    rewardDisplay.Clear();
                    rewardDisplay.ShowDrops(rewardTemplate.Rewards);
                }

                // Reset on every call, since only status 0 with no button text disables it.
                getBtn.isEnabled = true;
                // Status 0 with text shows that text and the click jumps to the goal's screen;
                // status 0 without text shows the receive label but cannot be clicked.
                if (activityMsgData.status == 0)
                {
                    if(!string.IsNullOrEmpty(btnLable))
                    {
                        getBtn.Label = btnLable;
                    }
                    else
                    {
                        getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");
                        getBtn.isEnabled = false;
                    }
                }
                else if (activityMsgData.status == 1)
                {
                    // Status 1 shows the receive label, and the click sends the receive request.
                    getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState");
                }
                else if (activityMsgData.status == 2)
                {
                    // Status 2 shows the finished tag greyed out.
                    stateLabel.text = Lang.GetValue(MoudleName.activity, "finishState");
                    StyleManager.Singleton.SetObjectGray(stateObj, true);
                }
                else if (activityMsgData.status == 3)
                {
                    // Status 3 shows the not-finished tag in normal colours.
                    stateLabel.text = Lang.GetValue(MoudleName.activity, "noFinishState");
                    StyleManager.Singleton.SetObjectGray(stateObj, false);
                }
                // The button is visible only for status 0 and 1 and the tag only for 2 and 3, so
                // any other status hides both.
                getBtn.IsActive = (activityMsgData.status == 0 || activityMsgData.status == 1);
                stateObj.SetActive(activityMsgData.status == 2 || activityMsgData.status == 3);

            }
            else
            {
                // Exchange rows always show the button, clickable only for status 0 or 3, the same
                // statuses OnClickGet accepts.
                getBtn.IsActive = true;
                getBtn.Label = btnLable;
                getBtn.isEnabled = (activityMsgData.status == 0 || activityMsgData.status == 3);
                // For goal type 26 the cost is a single GivenCoins currency drop whose count is
                // intParam.
                if (destInfo.destType == 26)
                {
                    leftDisplay.Data = new List<DropInfoData>()
                    {
                        new DropInfoData()
                        {
                            dropType = (int)RewardConstent.RewardType.Currency,
                            dropTemplateId = (int)RewardConstent.CurrencyRewardType.GivenCoins,
                            dropCount = destInfo.intParam
                        }
                    };
                }
                else if (destInfo.destType == 35)
                {
                    // For goal type 35 the cost items come from the JSON in extraInfo: each pair
                    // under "p1" is an item id and a count, both parsed as integers, so
                    // {"p1":{"1001":2}} gives two of item 1001. An empty extraInfo or no "p1" key
                    // shows no cost items.
                    List<RewardInfo> leftItems = new List<RewardInfo>();
                    if(!string.IsNullOrEmpty(destInfo.extraInfo))
                    {
                        var dicInfo = Core.Utils.Text.Json.Deserialize(destInfo.extraInfo) as Dictionary<string, object>;
                        if (dicInfo.ContainsKey("p1"))
                        {
                            var dic = dicInfo["p1"] as Dictionary<string, object>;
                            foreach (var kvp in dic)
                            {
                                int itemId = int.Parse(kvp.Key.ToString());
                                int itemCount = int.Parse(kvp.Value.ToString());
                                leftItems.Add(new RewardInfo()
                                {
                                    RewardType = (int)RewardConstent.RewardType.Item,
                                    Id = itemId,
                                    Count = itemCount,
                                });
                            }
                        }
                    }
                    leftDisplay.ShowDrops(leftItems);

                    // Places the right grid after the left one: its parent moves to the left
                    // parent's position plus one cellWidth per left item plus 50, so 3 items with
                    // cellWidth 100 shift it 350 to the right.
                    if (leftDisplay.Grid && rightDisplay.Grid)
                    {
                        Vector3 leftItemsGridPos = leftDisplay.Grid.transform.parent.localPosition;
                        float width = leftDisplay.Grid.cellWidth * leftItems.Count + 50;
                        Vector3 rightItemsGridPos = leftItemsGridPos + new Vector3(width, 0, 0);
                        rightDisplay.Grid.transform.parent.localPosition = rightItemsGridPos;

                        // The scroll view that holds this row; every drag component added below
                        // points at it.
                        UIScrollView scrollView = ViewRoot.GetComponentInParent<UIScrollView>();
                        // Each reward cell gets a UIDragScrollView so that dragging over it still
                        // scrolls the list. A child that is reused keeps the one it has.
                        int itemCount = rightDisplay.Grid.transform.childCount;
                        for (int i = 0; i < itemCount; ++i)
                        {
                            Transform child = rightDisplay.Grid.transform.GetChild(i);
                            UIDragScrollView uidrag = NGUITools.AddMissingComponent<UIDragScrollView>(child.gameObject);
                            uidrag.scrollView = scrollView;
                        }
                        itemCount = leftDisplay.Grid.transform.childCount;
                        for (int i = 0; i < itemCount; ++i)
                        {
                            Transform child = leftDisplay.Grid.transform.GetChild(i);
                            UIDragScrollView uidrag = NGUITools.AddMissingComponent<UIDragScrollView>(child.gameObject);
                            uidrag.scrollView = scrollView;
                        }
                    }
                }
                // Both exchange goal types show the reward template's drops on the right; other
                // goal types leave the left side unchanged.
                if (rewardTemplate != null)
                {
                    rightDisplay.Clear();
                    rightDisplay.ShowDrops(rewardTemplate.Rewards);
                }
            }
        }

        /// <summary>
        /// Exchange rows send an exchange request, but only for status 0 or 3. Task rows either
        /// jump to the goal's screen for status 0 or send a receive request for status 1. Any other
        /// status does nothing.
        /// </summary>
        void OnClickGet(object sender, EventArgs e)
        {
            if(isExchange)
            {
                if(activityMsgData.status == 0 || activityMsgData.status == 3)
                {
                    // Records the chosen index on WindowCommonActivity, then sends the exchange.
                    // For goal type 26, whose cost is coins, a gold confirmation is shown first
                    // and the request is sent only from its callback.
                    Action<short> OnExchange = (selectIndex) =>
                    {
                        WindowCommonActivity.SelectRewardIndex = selectIndex;
                        CarnivalDestInfo destInfo = activityMsgData.destInfos[0];
                        if (destInfo != null && destInfo.destType == 26)
                        {
                            GameUtils.CostGoldConfirmDelegate callBack = () =>
                            {
                                ActivityCGMessage.CG_ACTIVITYL_EXCHANGE(activityMsgData.activityId, activityMsgData.destId, selectIndex);
                            };

                            string desc = Lang.GetValue(MoudleName.gamealertConfirm, "activityDes");
                            string title = Lang.GetValue(MoudleName.gamealertConfirm, "activityTitle");
                            GameUtils.CostGoldConfirm(desc, title, callBack);
                        }
                        else
                        {
                            ActivityCGMessage.CG_ACTIVITYL_EXCHANGE(activityMsgData.activityId, activityMsgData.destId, selectIndex);
                        }
                    };
                    // When the template allows picking a single reward, the selection window
                    // supplies the index; otherwise -1 is sent.
                    if (rewardTemplate != null && rewardTemplate.OnlySelectOne)
                    {
                        WindowSelectItemReward.Open(rewardTemplate.Rewards, (index) =>
                        {
                            OnExchange((short)index);
                        });
                    }
                    else
                    {
                        OnExchange(-1);
                    }
                }
            }
            else
            {
                if (activityMsgData.status == 0)
                {
                    // Jumps to the screen for the first goal's type, passing its intParam.
                    CarnivalManager.Singleton.JumpUI(activityMsgData.destInfos[0].destType, activityMsgData.destInfos[0].intParam);
                }
                else if (activityMsgData.status == 1)
                {
                    // The flag is set before the receive request is sent, and -1 is passed as the
                    // selection index.
                    RemindFlagManager.Singleton.ActivityTaskRecvBtnDown = true;
                    ActivityCGMessage.CG_ACTIVITYL_RECEIVE(activityMsgData.activityId, activityMsgData.destId, -1);
                }
            }
        }
    }
}
