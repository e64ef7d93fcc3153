/*
 * Shows the faction ranking list and the player's own faction rank and total power. On each show,
 * InitRankList numbers the model's guildDatas from 1 in list order. It then finds the player's
 * guild by uuid to fill the summary labels and binds the list to UIFactionRankItem rows. The rows
 * show each guild's details, highlight the player's own guild and look up its flag sprite.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Moudles.Faction;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowFactionRank : UIWindow
    {
        private UIList rankList;
        private UILabel RankTitle;
        private UILabel MyTitle;
        private UILabel MyPowerTitle;
        private UILabel MyRewardTitle;
        private UILabel TargetRewardTitle;
        private UILabel rankValueLabel;
        private UILabel powerValueLabel;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            RankTitle = FindChildComponent<UILabel>("RankTitle");
            RankTitle.text = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.faction, "rankTopTitle");
            MyTitle = FindChildComponent<UILabel>("MyTitle");
            MyTitle.text = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.faction, "myRank");
            MyTitle = FindChildComponent<UILabel>("MyPowerTitle");
            MyTitle.text = Assets.Scripts.Game.UI.Lang.GetValue(MoudleName.faction, "myPowerTitle");
            rankValueLabel = FindChildComponent<UILabel>("RankValue");
            powerValueLabel = FindChildComponent<UILabel>("PowerValue");

            AddChildMouseClickEvent("Sprite_Exit", OnClose);

            rankList = FindChildComponent<UIList>("RankList");
            rankList.Initialize<UIFactionRankItem>(10);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The ranking is rebuilt from the model on every show.
            InitRankList();
        }

        private void InitRankList()
        {
            List<GuildData> datas = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.guildDatas;
            // Ranks follow list position and are written into the shared GuildData objects. For 3
            // guilds, the entries get sn 1, 2 and 3 in list order.
            for (int i = datas.Count; i > 0; i--)
            {
                 datas[i - 1].sn = i;
            }
            // An sn of 0 means the player's guild uuid was not found in the list.
            int mySn=0;
            long myPower = 0;
            foreach (GuildData data in datas)
            {
                // Only the first guild with a matching uuid is used.
                if (data.uuid == Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.guidData.uuid)
                {
                    mySn = data.sn;
                    myPower = data.totalZhanli;
                    break;
                }
            }
            if (mySn != 0)
            {
                rankValueLabel.text = mySn.ToString();
                powerValueLabel.text = myPower.ToString();
            }
            else
            {
                // When the player's guild is not ranked, the rank label shows the not-joined text
                // and the power label's parent object is hidden.
                rankValueLabel.text =Lang.GetValue(MoudleName.faction, "labelNotJoin");
                powerValueLabel.transform.parent.gameObject.SetActive(false);
            }
            rankList.SetDataProvider<GuildData>(datas);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// A ranking row that shows one guild's name, level, leader, total power and rank. Its
        /// background is swapped for the player's own guild.
        /// </summary>
        internal class UIFactionRankItem : ListItem
        {
            /// <summary>
            /// This sprite name replaces the row background for the player's own guild. Other rows
            /// use the background captured from the prefab.
            /// </summary>
            private const string MySelfBg = "bg2";

            private UILabel nameLbl;
            private UILabel leaderLbl;
            private UILabel lvlLbl;
            private UISprite sprite_FactionFlag;
            private UIRankTextItem rankTextItem;
            private GuildData rankData;
            private UISprite spBg;
            private string defaultBg;
            private UILabel labelLvTitle;
            private UILabel labelLeaderTitle;
            private UILabel labelPower;
            private UILabel rankObjValue;

            public UIFactionRankItem()
                : base()
            {
                Load("Faction/UIFacitonRankItem");
            }

            protected override void OnInitComponents()
            {
                base.OnInitComponents();

                nameLbl = FindChildComponent<UILabel>("Label_Name");
                lvlLbl = FindChildComponent<UILabel>("Label_LvlValue");
                leaderLbl = FindChildComponent<UILabel>("Label_LeaderValue");
                rankObjValue = FindChildComponent<UILabel>("RankObjValue");
                rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");

                sprite_FactionFlag = FindChildComponent<UISprite>("Sprite_FactionFlag");
                spBg = FindChildComponent<UISprite>("Sprite_Bg");
                // The prefab's original background is saved so a recycled row can switch back from
                // MySelfBg.
                defaultBg = spBg.spriteName;
                labelLvTitle = FindChildComponent<UILabel>("Label_Lvl");
                labelLvTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionLv");
                labelLeaderTitle = FindChildComponent<UILabel>("Label_Leader");
                labelLeaderTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionLeader");
                labelPower= FindChildComponent<UILabel>("RankObjTitle");
                labelPower.text = Lang.GetValue(MoudleName.faction, "myPowerTitle");

            }

            protected override void OnData()
            {
                base.OnData();
                rankData = Data as GuildData;
                if (rankData != null)
                {
                    nameLbl.text = rankData.name;
                    lvlLbl.text = rankData.level.ToString();
                    leaderLbl.text = rankData.leaderName;
                    rankObjValue.text = rankData.totalZhanli.ToString();
                    // The rank passed here is the sn set by InitRankList.
                    rankTextItem.SetRank(rankData.sn,false);

                    bool isMySelf = rankData.uuid == Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.guidData.uuid;
                    spBg.spriteName = isMySelf ? MySelfBg : defaultBg;
                    // The flag templates are searched in order for the guild's flagId. If none
                    // matches, the sprite keeps the name it had before.
                    List<GuildFlagTemplate> templates = GuildManager.Singleton.GetGuildFlagTemplates();
                    foreach (GuildFlagTemplate data in templates)
                    {
                        if (data.FlagId == rankData.flagId)
                        {
                            sprite_FactionFlag.spriteName = data.FlagIcon.ToString();
                            break;
                        }
                    }
                }
            }
        }
    }
}
