/*
 * A window listing the treasure hole cycle rewards as UIRoundRewardItem rows, with unclaimed
 * rewards first and claimed ones at the end. Templates are fetched and sorted by id once at init,
 * then reordered on each show against the manager's claimed id list. When the claim success
 * notification arrives, the window shows a reward tip, moves that template to the end and
 * refreshes the list. The notification subscription made at init is removed in OnDestroy.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Template.Richman;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowRoundReward : UIWindow
    {
        private UILabel titleLabel;
        private UIList rewardList;
        private UILabel tipLabel;
        private List<RichmanCycleRewardTemplate> cycleRewardTemplates;
        private List<int> hasRecieveCycleRewardIds;
        public WindowRoundReward() { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.treasureHole, "roundReward");
            tipLabel = FindChildComponent<UILabel>("Tip");
            tipLabel.text = Lang.GetValue(MoudleName.treasureHole, "roundRewardTip");
            AddChildMouseClickEvent("Sprite_Exit", OnClose);
            SimpleButton btnClose = FindChildComponent<SimpleButton>("ButtonClose");
            btnClose.Label = Lang.GetValue(MoudleName.common, "btnClose");
            AddMouseClickEvent(btnClose.gameObject, OnClose);

            rewardList = FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<UIRoundRewardItem>(4);

            cycleRewardTemplates = TreasureHoleManager.Singleton.GetRichmanCycleRewardTemplateList();
            // Each row uses its id as the required cycle count, so ascending id order is also
            // ascending cycle order.
            cycleRewardTemplates.Sort(RewardSort);

            NotificationManager.Instance.Subscribe("GC_RICH_RECIEVE_CYCLE_REWARD_SUCC", OnReceiveRewardSuccHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();

            hasRecieveCycleRewardIds = TreasureHoleManager.Singleton.HasRecieveCycleRewardIds;
            // Without a claimed list, the list is not filled or reordered on this show.
            if (hasRecieveCycleRewardIds == null)
            {
                return;
            }

            OnShowCycleReceiveList();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe("GC_RICH_RECIEVE_CYCLE_REWARD_SUCC", OnReceiveRewardSuccHandler);
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private int RewardSort(RichmanCycleRewardTemplate left, RichmanCycleRewardTemplate right)
        {
            return left.Id.CompareTo(right.Id);
        }

        private void OnReceiveRewardSuccHandler(MessageObject eb)
        {
            // The message value carries the id of the claimed cycle template.
            int tempId = (int)eb.MsgValue;
            int rewardId = TreasureHoleManager.Singleton.GetRichmanCycleRewardTemplate(tempId).RewardId;
            RewardInfo rewardInfo = RewardManager.Instance.GetRewardTemplateById(rewardId).Rewards[0];
            RewardData reward = new RewardData((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardInfo.Count);
            TipManager.Instance.Bubble(Lang.GetValue(MoudleName.panjun, "rewardTip", reward.Name, reward.Count), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);

            // Removing and re-adding moves the claimed template to the end while the other
            // templates keep their order.
            RichmanCycleRewardTemplate templete = cycleRewardTemplates.Find((t) => { return t.Id == tempId; });
            cycleRewardTemplates.Remove(templete);
            cycleRewardTemplates.Add(templete);

            rewardList.SetDataProvider<RichmanCycleRewardTemplate>(cycleRewardTemplates, true, true);
        }

        private void OnShowCycleReceiveList()
        {
            // Unclaimed templates keep their current order, and claimed ones follow in the order
            // of the claimed id list. Example: ids 1 to 4 with claimed [3, 1] give 2, 4, 3, 1.
            List<RichmanCycleRewardTemplate> list = cycleRewardTemplates.Where((t) => { return !hasRecieveCycleRewardIds.Contains(t.Id); }).ToList();

            for (int i = 0, length = hasRecieveCycleRewardIds.Count; i < length; i++)
            {
                int tempId = hasRecieveCycleRewardIds[i];
                list.Add(cycleRewardTemplates.Find((t) => { return t.Id == tempId; }));
            }

            // The reordered list replaces the field, so later claims and shows start from this
            // order.
            cycleRewardTemplates = list;
            rewardList.SetDataProvider<RichmanCycleRewardTemplate>(cycleRewardTemplates, true, true);
        }
    }
}
