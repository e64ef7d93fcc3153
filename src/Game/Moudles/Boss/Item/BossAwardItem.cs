/*
 * Shows one rank reward entry (RankBonusMsgInfoData) as a list row. For rankType 1 to 4 it picks
 * title and description texts, passing rankIndex as the description's format argument. It rebuilds
 * one reward icon per bonus that WorldBossManager returns for that rank index and type. The claim
 * button is visible while gainState is 0, and for rankType 4 only at rankIndex 3 or less.
 * isCanClick is set at the end of each full bind and cleared on click, so a single bind sends at
 * most one gain-rank request.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.WorldBoss;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Component = UnityEngine.Component;

namespace Assets.Scripts.Game.Moudles.Boss.Item
{
    public class BossAwardItem : ListItem
    {
        private UILabel typeNameLabel;
        private UILabel typeDesLabel;
        private UILabel timeLabel;
        private SimpleButton getBtn;
        private UILabel getBtnLabel;
        private GameObject finishObj;
        private DropInfosDisplay dropInfosDis;

        private PrizeMsgInfoData prizeMsgInfoData;

        List<DropInfoData> dropInfoDatalist;

        /// <summary>
        /// Icons created by the last OnData; this row owns them and destroys them on the next bind.
        /// </summary>
        List<UIRewardItem> rewardItemList;

        /// <summary>
        /// Gate for the claim button, opened at the end of a full bind and closed by the first
        /// click.
        /// </summary>
        private bool isCanClick = false;

        private RankBonusMsgInfoData bonusMsgInfo;


        public BossAwardItem()
        {
            Load("Boss/BossAwardItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            typeNameLabel = FindChildComponent<UILabel>("Label_TypeName");
            typeDesLabel = FindChildComponent<UILabel>("Label_TypeDes");
            timeLabel = FindChildComponent<UILabel>("Label_Time");

            rewardItemList = new List<UIRewardItem>();

            getBtn = FindChildComponent<SimpleButton>("SimpleButton_Get");
            getBtn.Label = Lang.GetValue(MoudleName.task, "btnReceive");

            UIView.AddMouseClickEvent(getBtn.gameObject, OnGetAwardHanlder);
            dropInfosDis = new DropInfosDisplay(FindChild("PrizesList"),false,true,RewardStyle.Normal,88,true,true);
        }

        protected override void OnData()
        {
            base.OnData();
            // An explicit cast, so Data of any other type throws InvalidCastException; null passes
            // through to the check below.
            bonusMsgInfo = (RankBonusMsgInfoData)Data;

            if (bonusMsgInfo == null)
            {
                return;
            }
            int rewardItemCount = rewardItemList.Count;
            // The old icons are destroyed and removed from rewardItemList before the new ones are
            // added.
            for (int i = rewardItemCount - 1; i >= 0; i--)
            {
                UIRewardItem rewardItem = rewardItemList[i];
                rewardItem.Destroy();
            }
            rewardItemList.Clear();


            // Any rankType outside 1 to 4 keeps the title and description from the previous bind.
            if (bonusMsgInfo.rankType == 1)
            {
                typeNameLabel.text = Lang.GetValue(MoudleName.worldboss, "awardRank1");
                typeDesLabel.text = Lang.GetValue(MoudleName.worldboss, "awardDes1", bonusMsgInfo.rankIndex);
            }
            else if (bonusMsgInfo.rankType == 2)
            {
                typeNameLabel.text = Lang.GetValue(MoudleName.worldboss, "awardRank2");
                typeDesLabel.text = Lang.GetValue(MoudleName.worldboss, "awardDes2", bonusMsgInfo.rankIndex);
            }
            else if (bonusMsgInfo.rankType == 3)
            {
                typeNameLabel.text = Lang.GetValue(MoudleName.worldboss, "awardRank3");
                typeDesLabel.text = Lang.GetValue(MoudleName.worldboss, "awardDes3", bonusMsgInfo.rankIndex);
            }
            else if (bonusMsgInfo.rankType == 4)
            {
                typeNameLabel.text = Lang.GetValue(MoudleName.worldboss, "awardRank4");
                typeDesLabel.text = Lang.GetValue(MoudleName.worldboss, "awardDes4", bonusMsgInfo.rankIndex);
            }
            // A null list returns here, so the button visibility and isCanClick stay as the
            // previous bind or click left them.
            List<BonusInfo> awardsByRankIndex = WorldBossManager.Singleton.getAwardsByRankIndex(bonusMsgInfo.rankIndex, bonusMsgInfo.rankType);
            if (awardsByRankIndex == null)
            {
                return;
            }
            UIRewardItem rewardItem2;
            for (var i = 0; i < awardsByRankIndex.Count; i++)
            {
                // Entries with BonusId 0 get no icon, but the x position below uses i, so they
                // leave a gap: bonuses [A, 0, B] land at x 0 and 164.
                if (awardsByRankIndex[i].BonusId == 0)
                {
                    continue;
                }
                // Each icon is parented under the "Reward" child of this row.
                rewardItem2 = new UIRewardItem(FindChild("Reward").transform, false, true, RewardStyle.Normal, true);
                rewardItem2.SetSize(80);
                rewardItem2.SetData((RewardConstent.RewardType)awardsByRankIndex[i].BonusType, awardsByRankIndex[i].BonusId, awardsByRankIndex[i].BonusValue);
                // Steps of 82 units for 80-unit icons leave a 2-unit gap between neighbours.
                rewardItem2.LocalPostion = new Vector3(i * 82, 0, 0);
                rewardItemList.Add(rewardItem2);

            }

            if (bonusMsgInfo.rankType == 4)
            {
                // For rankType 4 the button also needs rankIndex of 3 or less, e.g. an unclaimed
                // rank 5 entry shows no button.
                getBtn.gameObject.SetActive(bonusMsgInfo.gainState == 0 && bonusMsgInfo.rankIndex <= 3);
            }
            else
            {
                getBtn.gameObject.SetActive(bonusMsgInfo.gainState == 0);
            }
            isCanClick = true;
        }



        private void OnGetAwardHanlder(object sender, EventArgs e)
        {
            if (isCanClick == false)
            {
                return;
            }
            isCanClick = false;
            // The request carries only rankType, not the rank index.
            WorldbossCGMessage.CG_WORLD_BOSS_GAIN_RANK(bonusMsgInfo.rankType);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }

}
