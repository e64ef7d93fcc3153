/*
 * Previews the three star-reward tiers of the current unique stage group. OnData takes a
 * UniqueInfoDataData and fills one drop display per tier from RaidManager's reward list for
 * curStageId. It also shows the sum of stars earned across curLevelGetStars and builds a
 * stage-range label from the group's first and third stage templates.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_UniqueRewardList : Core.World.UI.UIWindow
    {
        /// <summary>
        /// Show entries 0, 1 and 2 of the reward list, in that order.
        /// </summary>
        private DropInfosDisplay dropInfosDisplay0;
        private DropInfosDisplay dropInfosDisplay1;
        private DropInfosDisplay dropInfosDisplay2;

        private UniqueInfoDataData uniqueInfo;
        private UILabel starLabel;
        private UILabel levelLabel;
        private UILabel Label_Name;
        private UILabel Label_SelfCurentAttName;
        private UILabel prelLabel0;
        private UILabel preLabel1;
        private UILabel preLabel2;

        public Window_UniqueRewardList()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            dropInfosDisplay0 = new DropInfosDisplay(FindChild("Layer-Drops0"), false, true, RewardStyle.Normal, 90, true, true);
            dropInfosDisplay1 = new DropInfosDisplay(FindChild("Layer-Drops1"), false, true, RewardStyle.Normal, 90, true, true);
            dropInfosDisplay2 = new DropInfosDisplay(FindChild("Layer-Drops2"), false, true, RewardStyle.Normal, 90, true, true);
            starLabel = this.FindChildComponent<UILabel>("Label_CurrentValue");
            levelLabel = this.FindChildComponent<UILabel>("Label_LevelTitle");

            Label_Name = FindChildComponent<UILabel>("Label_Name");
            Label_Name.text = Lang.GetValue(MoudleName.unique, "rewardPreCheck");

            Label_SelfCurentAttName = FindChildComponent<UILabel>("Label_SelfCurentAttName");
            Label_SelfCurentAttName.text = Lang.GetValue(MoudleName.unique, "cur");

            prelLabel0 = FindChildComponent<UILabel>("PreLbl0");
            preLabel1 = FindChildComponent<UILabel>("PreLbl1");
            preLabel2 = FindChildComponent<UILabel>("PreLbl2");

            // All three tier captions share the same reach text.
            prelLabel0.text = preLabel1.text = preLabel2.text = Lang.GetValue(MoudleName.unique, "reach");
        }

        protected override void OnData()
        {
            base.OnData();
            uniqueInfo = (UniqueInfoDataData)Data;
            var rewardList = RaidManager.Instance.GetUniqueRewardList(uniqueInfo.curStageId);
            // If no list is found, the displays keep whatever they showed before.
            if (rewardList != null)
            {
                dropInfosDisplay0.Data = rewardList[0];
                dropInfosDisplay1.Data = rewardList[1];
                dropInfosDisplay2.Data = rewardList[2];
            }

            // Sums the stars over every entry; for example, 3, 2 and 3 give 8.
            int newStarCount = 0;
            for (int i = 0; i < uniqueInfo.curLevelGetStars.Count; i++)
            {
                newStarCount += uniqueInfo.curLevelGetStars[i].star;
            }
            starLabel.text = newStarCount.ToString();

            // Entries 0 and 2 supply the two stage indexes of the range label; for example,
            // indexes 4 and 6 are formatted into the getRewardsDes text.
            var stageTemplates = RaidManager.Instance.GetUniqueTemplateList(uniqueInfo.curStageId);
            var stageTemplate0 = stageTemplates[0];
            var stageTemplate2 = stageTemplates[2];
            // If either template is null, the range label is emptied instead.
            if (stageTemplate0 != null && stageTemplate2 != null)
            {
                levelLabel.text = string.Format(Lang.GetValue(MoudleName.unique, "getRewardsDes"), stageTemplate0.UniqueStageIndex, stageTemplate2.UniqueStageIndex);
            }
            else
            {
                levelLabel.text = string.Empty;
            }
        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
        }
       
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
