/*
 * One list row for a treasure hole cycle reward. It shows the reward icon, the required cycle
 * condition, progress as current over needed cycles, and either a receive button or a finished
 * mark. OnData reads the row's template and rebuilds the icon only when the template id changes,
 * then refreshes the texts and state from TreasureHoleManager. The template id serves both as the
 * number of cycles needed and as the id sent when the reward is claimed.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Template.Richman;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class UIRoundRewardItem : ListItem
    {
        private UnityEngine.Transform rewardParent;
        private UILabel conditionLbl;
        private UILabel progressLbl;
        private UnityEngine.GameObject finished;
        private RichmanCycleRewardTemplate rewardTemplate;
        private UIDailyRewardItem dailyRewardItem;
        private UnityEngine.GameObject receiveObj;
        private UILabel getRewardLabel;
        public UIRoundRewardItem()
        {

            Load("ConsumeActivities/TreasureHole/UIRoundRewardItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            getRewardLabel = FindChildComponent<UILabel>("Label_RewardTitle");
            getRewardLabel.text = Lang.GetValue(MoudleName.panjun, "getRewardLbl");
            rewardParent = FindChildComponent<UnityEngine.Transform>("RewardIconParent");
            conditionLbl = FindChildComponent<UILabel>("Label_Condition");
            progressLbl = FindChildComponent<UILabel>("Label_Progress");
            finished = FindChild("Label_Finish");
            receiveObj = FindChild("IconButton_Receive");
            // The button and the finished mark start hidden until OnData works out the state.
            UIView.AddMouseClickEvent(receiveObj, OnReceiveHandler);
            receiveObj.gameObject.SetActive(false);
            finished.SetActive(false);
        }

        /// <summary>
        /// Sends the claim for the template most recently bound by OnData.
        /// </summary>
        void OnReceiveHandler(object sender, EventArgs e)
        {
            RichmanCGMessage.CG_RICH_RECIEVE_CYCLE_REWARD(rewardTemplate.Id);
        }

        protected override void OnData()
        {
            base.OnData();
            RichmanCycleRewardTemplate template = Data as RichmanCycleRewardTemplate;
            if (template == null)
            {
                return;
            }

            // A different template id destroys the old reward icon and builds a new one. Binding
            // the same id again keeps the existing icon.
            if (rewardTemplate == null || rewardTemplate.Id != template.Id)
            {
                this.rewardTemplate = template;
                if (dailyRewardItem != null)
                {
                    dailyRewardItem.Destroy();
                }
                int rewardId = this.rewardTemplate.RewardId;
                RewardTemplate reward = RewardManager.Instance.GetRewardTemplateById(rewardId);
                // Only the first reward entry of the template is shown.
                RewardInfo rewardInfo = reward.Rewards[0];
                dailyRewardItem = new UIDailyRewardItem((RewardConstent.RewardType)rewardInfo.RewardType, rewardInfo.Id, rewardParent, 91, rewardInfo.Count);
            }

            // The template id doubles as the required cycle count; for example, id 5 with 3 cycles
            // done shows "3/5".
            int needCycle = rewardTemplate.Id;
            int currentCycle = TreasureHoleManager.Singleton.CurrentCycle;
            conditionLbl.text = Lang.GetValue(MoudleName.treasureHole, "roundRewardItemTip", needCycle);
            progressLbl.text = currentCycle + "/" + needCycle;
            RefreshReceiveState(currentCycle, needCycle);
        }

        private void RefreshReceiveState(int currentCycle, int needCycle)
        {
            bool hasReceive = TreasureHoleManager.Singleton.HasRecieveCycleRewardIds.Contains(rewardTemplate.Id);
            // Once the cycle is reached, the button shows if unclaimed and the finished mark if
            // claimed. Before that, both stay hidden even if the id is already in the claimed
            // list.
            if (currentCycle >= needCycle)
            {
                receiveObj.gameObject.SetActive(!hasReceive);
                finished.SetActive(hasReceive);
            }
            else
            {
                receiveObj.gameObject.SetActive(false);
                finished.SetActive(false);
            }
        }
    }
}
