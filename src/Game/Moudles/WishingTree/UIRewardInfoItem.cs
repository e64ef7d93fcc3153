/*
 * Shows one rank bracket of a ranking reward list. The bound Data is a ConsumeRankBonusTemplate:
 * its RewardId selects the reward drops to display, and its MinRank and MaxRank fill the rank
 * label. OnInitComponents must run before OnData, because OnData uses the label, drop display and
 * grid that it looks up.
 */
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.WishingTree
{
    public class UIRewardInfoItem : ListItem
    {
        private ConsumeRankBonusTemplate temp;
        private UILabel keyLbl;
        private DropInfosDisplay rewardInfo;
        private UIGrid grid;

        public UIRewardInfoItem()
        {
            Load("ConsumeActivities/TreasureHole/UIRewardInfoItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            keyLbl = FindChildComponent<UILabel>("Key");
            rewardInfo = new DropInfosDisplay(FindChild("DropRewards"), false, true, RewardStyle.Normal, 90, true, true);
            grid = FindChildComponent<UIGrid>("Grid");
        }

        protected override void OnData()
        {
            base.OnData();
            temp = (ConsumeRankBonusTemplate)Data;
            RewardTemplate rewardTemplate = RewardManager.Instance.GetRewardTemplateById(temp.RewardId);
            // When no reward template matches RewardId, the drop display is hidden and ShowDrops
            // is not called, so it keeps whatever it showed before while hidden.
            rewardInfo.IsActive = rewardTemplate != null;
            if (rewardTemplate != null)
            {
                rewardInfo.ShowDrops(rewardTemplate.Rewards);
            }

            int minRank = temp.MinRank;
            int maxRank = temp.MaxRank;
            // Equal bounds pass one number, so 3..3 gives rank 3. Otherwise both bounds are joined
            // into one string, so 4..10 passes "4-10".
            keyLbl.text = minRank == maxRank ? Lang.GetValue(MoudleName.panjun, "rank", minRank) : Lang.GetValue(MoudleName.panjun, "rank", minRank + "-" + maxRank);
            List<Transform> itemsList = grid.GetChildList();
            foreach (Transform item in itemsList)
            {
                // Each child gets a drag forwarder so dragging a reward still scrolls the parent
                // list; the view must sit under a UIScrollView. Later OnData calls reuse the
                // component already on the child.
                UIDragScrollView dragScript = NGUITools.AddMissingComponent<UIDragScrollView>(item.gameObject);
                dragScript.scrollView = ViewRoot.transform.parent.GetComponent<UIScrollView>();
            }

        }
    }
}
