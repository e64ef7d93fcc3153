/*
 * Presents a three-tab ranking window. Tabs 0 and 1 list entries for rank types 1 and 2, and tab 2
 * shows a reward info panel instead of the list. A list tab asks the server for its data only
 * while its cache is empty. The GC_PANJUN_RANK handler fills the list, the current and next reward
 * items, and the cache for the rank type that arrived, then ends the loading state that OnShow
 * began. Later visits to a tab redraw from the cache, and closing the window clears every cache so
 * the next open asks the server again.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Arena;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class WindowPanJunRank : UIWindow
    {
        /// <summary>
        /// Tabs are read by SelectIndex: 0 and 1 pick rank types 1 and 2, and any other index shows
        /// the reward info panel.
        /// </summary>
        private ToggleGroup menuGroup;
        private UIList rankList;
        /// <summary>
        /// Cached entries for rank type 1; null means nothing has been received yet, which makes
        /// OnMenuChanged send a request.
        /// </summary>
        private List<PanjunRankInfoData> rankInfoDatas;
        /// <summary>
        /// Cached entries for every rank type other than 1, filled by the handler's else branch and
        /// shown by tab 1.
        /// </summary>
        private List<PanjunRankInfoData> damageInfoDatas;

        private PanJunRankRewardInfos panJunRankRewardInfos;
        private UIRankRewardItem myRankRewardItem;
        private UIRankRewardItem targetRankRewardItem;
        /// <summary>
        /// Reward rows are cached per rank type alongside the lists, so a cached tab can restore
        /// the CurRank and NextRank items without a new request.
        /// </summary>
        private RankRewardData rewardCurrentData;
        private RankRewardData rewardTargetData;
        private RankRewardData damageCurrentData;
        private RankRewardData damageTargetData;

        public WindowPanJunRank()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Loading stays on until OnGCPanJunRankHander receives a reply.
            SetLoading(true, 5, true);
            AddChildMouseClickEvent("Sprite_Exit", OnClose);
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            
             
            menuGroup.OnChange += OnMenuChanged;
            var menuBtns = menuGroup.GetComponentsInChildren<SimpleButton>();
            // Assumes the group holds at least three SimpleButtons, one per tab; with fewer,
            // indexing here throws.
            menuBtns[0].Label = Lang.GetValue(MoudleName.panjun, "rankTab1");
            menuBtns[1].Label = Lang.GetValue(MoudleName.panjun, "rankTab2");
            menuBtns[2].Label = Lang.GetValue(MoudleName.panjun, "rankTab3");

            myRankRewardItem = new UIRankRewardItem(FindChild("CurRank"));
            targetRankRewardItem = new UIRankRewardItem(FindChild("NextRank"));

            rankList = FindChildComponent<UIList>("RankList");
            rankList.Initialize<UIPanJunRankItem>(5);

            panJunRankRewardInfos = new PanJunRankRewardInfos( FindChild("PanJunRankRewardInfos"));

            // Subscribed once per window lifetime and removed in OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN_RANK, OnGCPanJunRankHander);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN_RANK, OnGCPanJunRankHander);
        }

        private void OnGCPanJunRankHander(MessageObject eb)
        {
           
            // Payload layout: [0] rank type as a byte, [1] entry list or null, [2] own rank, [3]
            // own reward template, [4] target rank, [5] target reward template. The casts throw if
            // the message is built differently.
            var param = (object[])eb.MsgValue;
            var rankType = (byte)param[0];

            var infoDatas = param[1] as List<PanjunRankInfoData>;
            var myRank = (int)param[2];
            var myReward = (int)param[3];
            var targetRank = (int)param[4];
            var targetReward = (int)param[5];

            var targetRankReward = new RankRewardData { Rank = targetRank, RewardTemplate = targetReward };
            var myRankReward = new RankRewardData { Rank = myRank, RewardTemplate = myReward };

            targetRankRewardItem.SetData(targetRankReward);
            myRankRewardItem.SetData(myRankReward);
          
            // Each entry is wrapped with its rank type so a UIPanJunRankItem can tell which
            // ranking it belongs to; a null list becomes a null data provider.
            var myInfos = infoDatas == null ? null : infoDatas.Select(info => new MyPanjunRankInfoData { RankType = rankType, Data = info }).ToList();
            rankList.SetDataProvider(myInfos);
            // Type 1 fills the tab 0 cache, and any other value, e.g. 2, fills the tab 1 cache.
            if (rankType == 1)
            {                         
                rankInfoDatas = infoDatas;                                                             
                rewardCurrentData = myRankReward;             
                rewardTargetData = targetRankReward;
            }
            else
            {
                damageInfoDatas = infoDatas;
                damageCurrentData = myRankReward;
                damageTargetData = targetRankReward;
            }
            SetLoading(false, 5);
        }

        protected override  void OnShow()
        {
            base.OnShow();
            // Loading is raised again on every show and cleared by the server reply.
            SetLoading(true, 5, true);
           
            // When tab 0 is already selected it is redrawn directly; when switching from another
            // tab, the assignment below relies on OnChange to reach OnMenuChanged.
            if (menuGroup.SelectIndex == 0)
            {
                OnMenuChanged();
            }
            menuGroup.SelectIndex = 0;
        }

        private void OnMenuChanged()
        {
            if (menuGroup.SelectIndex == 0)
            {
                panJunRankRewardInfos.ViewRoot.SetActive(false);
                rankList.gameObject.SetActive(true);
                if (rankInfoDatas == null)
                {
                    // Only the first visit asks the server; the reply arrives in
                    // OnGCPanJunRankHander, which also stores the cache.
                    PanjunCGMessage.CG_PANJUN_RANK(1);
                } 
                else
                {
                    var infos = rankInfoDatas == null ? null : rankInfoDatas.Select(info => new MyPanjunRankInfoData { RankType = 1, Data = info }).ToList();
                    rankList.SetDataProvider(infos);
                    targetRankRewardItem.SetData(rewardTargetData);
                    myRankRewardItem.SetData(rewardCurrentData);
                }
            }
            else if (menuGroup.SelectIndex == 1)
            {
                panJunRankRewardInfos.ViewRoot.SetActive(false);
                rankList.gameObject.SetActive(true);
                if (damageInfoDatas == null)
                {
                    PanjunCGMessage.CG_PANJUN_RANK(2);
                }
                else
                {
                    var infos = damageInfoDatas == null ? null : damageInfoDatas.Select(info => new MyPanjunRankInfoData { RankType = 2, Data = info }).ToList();
                    rankList.SetDataProvider(infos);
                    targetRankRewardItem.SetData(damageTargetData);
                    myRankRewardItem.SetData(damageCurrentData);
                }
            }
            else
            {
                // The reward tab hides the ranked list and leaves the two reward items as they
                // were.
                panJunRankRewardInfos.ViewRoot.SetActive(true);
                panJunRankRewardInfos.Show();
                rankList.gameObject.SetActive(false);
            }

        }

        private void OnClose(object sender, EventArgs e)
        {
            // Dropping all caches forces fresh requests for both rankings the next time the window
            // is shown.
            rankInfoDatas = null;
            damageInfoDatas = null;
            rewardCurrentData = null;
            rewardTargetData = null;
            damageCurrentData = null;
            damageTargetData = null;
            Hide();
        }
    }
}
