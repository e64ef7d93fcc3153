/*
 * Shows the world-boss ranking panel, which holds a list of ranked players, the local player's own
 * row, an award button and a reminder flag. OnInitComponents binds the widgets, prepares the list
 * to render BossPlayerItem entries, hides the flag and wires the award button to toggle the award
 * window. ShowData hands the full ranking to the list and fills the own row from the first self
 * entry.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Assets.Scripts.Game.Moudles.Boss.Item;
using Assets.Scripts.Game.Message.Data;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World;

namespace Assets.Scripts.Game.Moudles.Boss.Panel
{
    public class BossPanelRank:Assets.Scripts.Core.World.UI.UIView
    {
        private UILabel titleLabel;

        private Assets.Scripts.Game.Widget.UIList uilist;

        private UILabel rankLabel;

        private UILabel nameLabel;

        private UILabel countLabel;

        private UISprite bg;

        private Assets.Scripts.Game.Widget.SimpleButton awardButton;

        private UISprite flag;

        public BossPanelRank(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title"); 
            uilist = FindChildComponent<Assets.Scripts.Game.Widget.UIList>("RankList");
            // Sets up the list to render BossPlayerItem entries; this must happen before ShowData
            // calls SetDataProvider.
            uilist.Initialize<BossPlayerItem>(5);
            bg = FindChildComponent<UISprite>("RankContainer");
            // Makes the container background partly transparent.
            bg.alpha = 0.6f;
            rankLabel = FindChildComponent<UILabel>("Label_Rank");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            countLabel = FindChildComponent<UILabel>("Label_Dem");
            this.flag = FindChildComponent<UISprite>("RemindFlag");
            // The flag starts hidden and appears only after ShowFlag(true).
            this.flag.gameObject.SetActive(false);
            this.awardButton = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("SimpleButton_Award");

            titleLabel.text = Lang.GetValue(MoudleName.worldboss, "unrivaledRank");
            this.awardButton.Label = Lang.GetValue(MoudleName.worldboss, "award");
            AddMouseClickEvent(awardButton.gameObject, onAwardHandler);
        }

        public void ShowData(List<RankMsgInfoData> selfBossRankInfos,List<RankMsgInfoData> rankMsgInfoData)
        {            
            uilist.SetDataProvider(rankMsgInfoData);
            // If the self list is null or empty, the own-row labels keep whatever text they held
            // before.
            if (selfBossRankInfos != null && selfBossRankInfos.Count > 0)
            {
                // int.MaxValue marks an unranked player, the same rule the info panel uses.
                if (selfBossRankInfos[0].rankIndex != int.MaxValue)
                {
                    this.rankLabel.text = selfBossRankInfos[0].rankIndex + "";
                }
                else 
                {
                    this.rankLabel.text = Lang.GetValue(MoudleName.worldboss, "norank");
                }
                this.nameLabel.text = selfBossRankInfos[0].ownerName;
                this.countLabel.text = selfBossRankInfos[0].detailVal + "";
            }
            
        }

        private void onAwardHandler(object sender, System.EventArgs e)
        {
            // Toggling opens the award window if it is closed and closes it if it is open.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_BOSS_AWARD);
        }

        public void ShowFlag(bool b)
        {
            // The null check allows ShowFlag to be called before OnInitComponents has bound the
            // flag.
            if (this.flag!=null)
            {
                this.flag.gameObject.SetActive(b);
            }
        }
    }
}
