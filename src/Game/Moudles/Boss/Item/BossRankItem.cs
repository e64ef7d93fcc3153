/*
 * Shows one boss ranking row together with the rewards for that rank. Each bind destroys the
 * previous reward icons, then fills the name and the formatted value. Ranks 1 to 3 get a place
 * sprite that RankShow switches off and on at the end of the frame; other ranks show the number.
 * It then asks WorldBossManager for the bonuses for the rank index and type and lays out one
 * horizontal reward icon per bonus with a nonzero type.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.WorldBoss;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Boss.Item
{
    public class BossRankItem : ListItem
    {
        private UILabel noLabel;
        private UILabel nameLabel;
        private UILabel countLabel;
        private UISprite rankSprite;
        private UISprite sprite_Rank;

        private RankMsgInfoData infoData;

        /// <summary>
        /// Icons created by the last bind; this row owns them and destroys them on the next bind.
        /// </summary>
        private List<UIRewardItem> rewardItems;

        public BossRankItem()
        {
            Load("Boss/BossRankItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            noLabel = FindChildComponent<UILabel>("Label_rankNo");
            nameLabel = FindChildComponent<UILabel>("Label_rankName");
            countLabel = FindChildComponent<UILabel>("Label_rankCount");
            rankSprite = FindChildComponent<UISprite>("AwardLabel2");
            sprite_Rank = FindChildComponent<UISprite>("Sprite_Rank");

            // Hidden at init so that only rows bound to ranks 1 to 3 switch it on.
            sprite_Rank.gameObject.SetActive(false);

            rewardItems = new List<UIRewardItem>();
        }

        protected override void OnData()
        {
            base.OnData();
            int rewardItemCount = rewardItems.Count;
            // The old icons are destroyed before the null check, so a null bind still clears them.
            // The list is then emptied, so later binds destroy each icon only once.
            for (int i = rewardItemCount - 1; i >= 0; i--)
            {
                UIRewardItem rewardItem = rewardItems[i];
                rewardItem.Destroy();
            }
            rewardItems.Clear();
            if (Data == null)
            {
                return;
            }
            
            // An explicit cast, so Data of any other type throws InvalidCastException.
            infoData = (RankMsgInfoData)Data;

            // noLabel text is only written in the else branch below; ranks 1 to 3 keep it hidden.
            nameLabel.text = infoData.ownerName;
            countLabel.text = DataTypeHelper.formatRound((int)infoData.detailVal);

            if (infoData.rankIndex == 1)
            {
                sprite_Rank.spriteName = "text_1st";
                sprite_Rank.gameObject.SetActive(true);
                noLabel.gameObject.SetActive(false);
                StartCoroutine(RankShow());
            }
            else if (infoData.rankIndex == 2)
            {
                sprite_Rank.spriteName = "text_2nd";
                sprite_Rank.gameObject.SetActive(true);
                noLabel.gameObject.SetActive(false);
                StartCoroutine(RankShow());
            }
            else if (infoData.rankIndex == 3)
            {
                sprite_Rank.spriteName = "text_3rd";
                sprite_Rank.gameObject.SetActive(true);
                noLabel.gameObject.SetActive(false);
                StartCoroutine(RankShow());
            }
            else
            {
                sprite_Rank.gameObject.SetActive(false);
                noLabel.gameObject.SetActive(true);
                noLabel.text = infoData.rankIndex + "";
            }
            // A null list ends the bind with no reward icons, since the old ones were already
            // destroyed.
            List<BonusInfo> awardsByRankIndex = WorldBossManager.Singleton.getAwardsByRankIndex(infoData.rankIndex, infoData.rankType);
            if (awardsByRankIndex == null)
            {
                return;
            }

            // j counts only the icons actually created, so skipped bonuses leave no gap: bonuses
            // [A, type 0, B] land at x 70 and 220.
            int j = 0;
            foreach (var bonus in awardsByRankIndex)
            {
                if (bonus.BonusType == 0)
                {
                    continue;
                }
                var rewardItem = new UIRewardItem(FindChild("Reward").transform, false, true, RewardStyle.Horizontal,true);
                rewardItem.SetData((RewardConstent.RewardType)bonus.BonusType, bonus.BonusId, bonus.BonusValue);
                // Icons sit 150 units apart, starting at x 70 and lowered 15 units.
                rewardItem.ViewRoot.transform.localPosition = new Vector3(j * 150 + 70, -15, 0);
                rewardItems.Add(rewardItem);
                j++;
            }
        }
        /// <summary>
        /// At the end of the frame, turning the sprite off and on again makes Unity run OnDisable
        /// and then OnEnable on its active components.
        /// </summary>
        IEnumerator RankShow()
        {
            yield return new WaitForEndOfFrame();
            sprite_Rank.gameObject.SetActive(false);
            sprite_Rank.gameObject.SetActive(true);
        }
    }

}
