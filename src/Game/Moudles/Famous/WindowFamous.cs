/*
 * Shows the hall of fame window. It has five fixed member slots and two tabs, one for power and
 * one for level. OnShow enters the loading state and requests ranking type 1. Each GC_FAMOUS reply
 * is cached by its type, turned into ranked entries and drawn through SetData. Switching to the
 * second tab sends a request only when that list is not cached yet. Like replies bump the cached
 * like count and the point label, and closing drops both caches.
 */
namespace Assets.Scripts.Game.Moudles.Famous
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Game;
    using Game.Constant;
    using Game.Message;
    using Game.Message.Data;
    using Game.Message.ModelLocator;
    using Game.Message.Message;
    using Game.UI;
    using Game.Widget;
    using Game.Moudles;

    /// <summary>
    /// 名人堂窗口
    /// </summary>
    public class WindowFamous : UIWindow
    {
        /// <summary>
        /// OnInitComponents looks up Parent0 through Parent4 using this count, and OnDestroy
        /// destroys the same number of member items.
        /// </summary>
        private const int FamousCount = 5;
        private ToggleGroup menuGroup;
        private UILabel prizeCount;
        private List<Transform> famousParents;
        private Transform famousParentTran;
        private List<UIFamousMemberItem> famousMemberItems;
        /// <summary>
        /// Per-tab caches that stay null until a reply of that type arrives and become null again
        /// after OnClose. A null level list is what makes OnMenuChange send a request.
        /// </summary>
        private List<MyFamousInfoData> powerFamousInfoDatas;
        private List<MyFamousInfoData> lvlFamousInfoDatas;

        #region 继承子类
        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();

            // 切换组件
            this.menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            this.menuGroup.OnChange += OnMenuChange;
            SimpleButton[] buttons = menuGroup.GetComponentsInChildren<SimpleButton>();
            // Index 0 is the power tab and index 1 the level tab. Every SelectIndex check in this
            // class relies on that mapping.
            buttons[0].Label = Lang.GetValue(MoudleName.rank, "powerRank");
            buttons[1].Label = Lang.GetValue(MoudleName.rank, "levelRank");

            //奖励积分
            this.prizeCount = this.FindChildComponent<UILabel>("ClickPriseCount");

            this.AddChildMouseClickEvent("IconButton_Close", this.OnClose);
            this.AddChildMouseClickEvent("IconButton_Rank", this.OnRank);
            this.famousParents = new List<Transform>();
            this.famousMemberItems = new List<UIFamousMemberItem>();
            this.famousParentTran = FindChildComponent<Transform>("MemberParents");
            // Each slot transform gets exactly one member item, so famousMemberItems[i] sits under
            // the transform found as "Parent" + i.
            for (int i = 0; i < FamousCount; i++)
            {
                Transform tran = this.FindChildComponent<Transform>("Parent" + i);
                this.famousParents.Add(tran);

                this.famousMemberItems.Add(new UIFamousMemberItem(tran));
            }

            NotificationManager.Instance.Subscribe(NotificationType.GC_FAMOUS, OnGCFamousHander);
            NotificationManager.Instance.Subscribe(NotificationType.GC_FAMOUS_ZAN_SUCC, OnFamousZanHander);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            for (int i = 0; i < FamousCount; i++)
            {
                UIFamousMemberItem item = this.famousMemberItems[i];
                item.Destroy();
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FAMOUS, OnGCFamousHander);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FAMOUS_ZAN_SUCC, OnFamousZanHander);
        }

        /// <summary>
        /// 点赞结果处理
        /// </summary>
        private void OnFamousZanHander(MessageObject eb)
        {
            // The payload is an object array holding the liked role id first and the new point
            // total second.
            var body = (object[])eb.MsgValue;
            long roleid = (long)body[0];
            int pointCount = (int)body[1];
            // Only the cache of the currently selected tab is searched. A like for a role cached
            // only under the other tab leaves that tab's count unchanged.
            if (menuGroup.SelectIndex == 0)
            {
                if (powerFamousInfoDatas != null)
                {
                    var count = powerFamousInfoDatas.Count;
                    for (int i = 0; i < count; i++)
                    {
                        var powerFamousInfoData = powerFamousInfoDatas[i];
                        if (powerFamousInfoData.FamousInfoData.uuid == roleid)
                        {
                            powerFamousInfoData.FamousInfoData.zan += 1;
                        }
                    }
                }
            }
            else
            {
                if (lvlFamousInfoDatas != null)
                {
                    var count = lvlFamousInfoDatas.Count;
                    for (int i = 0; i < count; i++)
                    {
                        var lvlFamousInfoData = lvlFamousInfoDatas[i];
                        if (lvlFamousInfoData.FamousInfoData.uuid == roleid)
                        {
                            lvlFamousInfoData.FamousInfoData.zan += 1;
                        }
                    }
                }
            }
            this.prizeCount.text = pointCount.ToString();
        }

        private void OnGCFamousHander(MessageObject eb)
        {
            // Any reply ends the loading state, which shows the member container again.
            this.SetLoad(false);
            var body = (object[])eb.MsgValue;
            int pointCount = (int)body[0];
            // The payload holds the point total, the ranking type and the member list, in that
            // order. Type 1 is stored as the power list and any other value as the level list.
            int rankType = (int)body[1];
            List<FamousInfoData> famousList = (List<FamousInfoData>)body[2];

            this.prizeCount.text = pointCount.ToString();
            if (rankType == 1)
            {
                this.powerFamousInfoDatas = famousList.Select(famous =>
                {
                    // Rank is the 1-based IndexOf position, so the third entry of the reply gets
                    // rank 3.
                    return new MyFamousInfoData() { FamousInfoData = famous, Rank = famousList.IndexOf(famous) + 1, RankType = rankType };
                }).ToList();
                SetData(this.powerFamousInfoDatas);
            }
            else
            {
                this.lvlFamousInfoDatas = famousList.Select(famous =>
                {
                    return new MyFamousInfoData() { FamousInfoData = famous, Rank = famousList.IndexOf(famous) + 1, RankType = rankType };
                }).ToList();
                SetData(this.lvlFamousInfoDatas);
            }
        }
        private void SetLoad(bool isLoading)
        {
            this.SetLoading(isLoading, 5, true, false);
            this.famousParentTran.gameObject.SetActive(!isLoading);
        }

        private void OnRank(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FAMOUS_RANK);
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
            // Dropping both caches makes the next show and the next tab switch fetch fresh data.
            this.powerFamousInfoDatas = null;
            this.lvlFamousInfoDatas = null;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Loading is set before the request, so the slots stay hidden until OnGCFamousHander
            // answers for type 1. Selecting the first tab keeps the shown tab matched to that
            // request.
            this.SetLoad(true);
            FamousCGMessage.CG_FAMOUS(1);
            this.menuGroup.SelectIndex = 0;
        }

        private void OnMenuChange()
        {
            if (menuGroup.SelectIndex == 0)
            {
                // If the power list has not arrived yet, nothing is drawn here; the type 1 reply
                // fills the slots when it comes.
                if (this.powerFamousInfoDatas != null) this.SetData(this.powerFamousInfoDatas);
            }
            else
            {
                if (this.lvlFamousInfoDatas == null)
                {
                    // The reply comes back through OnGCFamousHander with type 2, which caches and
                    // draws it. The loading state is not set on this path.
                    FamousCGMessage.CG_FAMOUS(2);
                    return;
                }
                this.SetData(this.lvlFamousInfoDatas);
            }
        }

        /// <summary>
        /// Fills the first count slots in order and hides the rest; three entries activate slots 0
        /// to 2 and hide slots 3 and 4. The list must hold no more entries than there are slots,
        /// because slots are indexed by entry position.
        /// </summary>
        private void SetData(List<MyFamousInfoData> datas)
        {
            int count = datas.Count;
            // These static values are assigned before any item's SetData runs in the loop below.
            UIFamousMemberItem.MemberCount = count;
            UIFamousMemberItem.CurRankOfSign = 1;

            var itemCount = this.famousMemberItems.Count;
            for (int i = 0; i < count; i++)
            {
                MyFamousInfoData data = datas[i];
                UIFamousMemberItem item = this.famousMemberItems[i];
                item.IsActive = true;
                item.SetData(data);
            }

            for (int i = count; i < itemCount; i++)
            {
                UIFamousMemberItem item = this.famousMemberItems[i];
                item.IsActive = false;
            }
        }
        #endregion
    }
}
