/*
 * Lists the worship reward tiers of the guild building, one row per tier. OnShow builds the tier
 * list from GuildManager only when the cached list in GuildModelLocator is null or empty, sorts it
 * ascending by titleLv and binds it to the UIList. Each ItemGuanGongReward row shows its tier
 * title and the drops of its reward template. It also adds drag scroll views to its grid children,
 * so that dragging over reward icons scrolls the list.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message;
using System.Collections.Generic;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowGuanGongReward : UIWindow
    {
        private UILabel titleLabel;//关公殿奖励
        private UIList rewardList;


        public WindowGuanGongReward()
        {

        }
        #region 初始化

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "guanGongDianReward");
            rewardList = FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<ItemGuanGongReward>(10);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

        }

        #endregion

        #region Show Hide
        protected override void OnShow()
        {
            base.OnShow();
            // The sorted list is cached on GuildModelLocator, so later shows bind the same list
            // without rebuilding or sorting it again.
            if (GuildModelLocator.Singleton.GuanGongRewardList == null || GuildModelLocator.Singleton.GuanGongRewardList.Count == 0)
            {
                GuildModelLocator.Singleton.GuanGongRewardList = GuildManager.Singleton.GetGuanGongRewardItemDatas();
                GuildModelLocator.Singleton.GuanGongRewardList.Sort(SortByLevel);
            }
            rewardList.SetDataProvider(GuildModelLocator.Singleton.GuanGongRewardList);
            
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion

        #region 按钮事件
        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();

        }
        #endregion
        /// <summary>
        /// Orders rows by titleLv, lowest first. List.Sort is not stable, so tiers with equal
        /// titleLv may come out in either order.
        /// </summary>
        public static int SortByLevel(GuanGongRewardItemData left, GuanGongRewardItemData right)
        {
            if (left.titleLv > right.titleLv)
            {
                return 1;
            }
            else if (left.titleLv < right.titleLv)
            {
                return -1;
            }
            return 0;
        }
    }



    public class ItemGuanGongReward : ListItem
    {
       
        private UILabel titleChildLabel;
        private DropInfosDisplay rewardInfo;
        private UIDragScrollView[] drags;
        private UIGrid grid;
        public ItemGuanGongReward()
        {
            Load("Faction/ItemGuanGongReward");

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleChildLabel = FindChildComponent<UILabel>("Label_ChildTitle");
            // The reward display is created once per row. OnData reuses it for each new data item.
            rewardInfo = new DropInfosDisplay(FindChild("DropRewards"), true, true, RewardStyle.Normal, 73);
            grid = FindChildComponent<UIGrid>("Grid");
        }

        protected override void OnData()
        {
            base.OnData();
            GuanGongRewardItemData itemData = Data as GuanGongRewardItemData;
            // Data must be a GuanGongRewardItemData. Any other type gives a null itemData here.
            this.titleChildLabel.text = Lang.GetValue(MoudleName.faction, "rewardLevel", itemData.titleLv);
            RewardTemplate rewardTemplate = RewardManager.Instance.GetRewardTemplateById(itemData.rewardId);
            // If no reward template matches the rewardId, ShowDrops is skipped and the row keeps
            // whatever drops it showed last.
            if (rewardTemplate != null)
            {
                List<RewardInfo> rewards = rewardTemplate.Rewards;
                this.rewardInfo.ShowDrops(rewards);
            }
            List<Transform> list = grid.GetChildList();         
            foreach (Transform t in list)
            {
                // OnData runs each time the row gets data; a child that already has a drag
                // component reuses it.
                UIDragScrollView dragScroll = NGUITools.AddMissingComponent<UIDragScrollView>(t.gameObject);
                // The row's view root is expected to sit directly under the object that holds the
                // list's UIScrollView. Every grid child is pointed at that scroll view.
                dragScroll.scrollView = ViewRoot.transform.parent.GetComponent<UIScrollView>();
            }
        }


    }
}
