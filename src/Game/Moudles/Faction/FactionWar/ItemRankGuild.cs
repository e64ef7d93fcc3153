/*
 * A list row that shows one guild's line in the guild battle ranking. OnInitComponents looks up
 * the row's widgets inside the loaded prefab and fills the fixed titles from localized text.
 * OnData then reads the row's Data as a GuildBattleRankInfo and copies its fields into those
 * widgets. The flag sprite comes from the guild flag template whose FlagId equals the info's Icon
 * value.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class ItemRankGuild : ListItem
    {
        private UILabel nameLabel;
        private UIRankTextItem rankTextItem;
        private UISprite guildFlagSprite;
        private UILabel levelValue;
        private UILabel guildTitleLabel;
        private UILabel guildValueLabel;
        private UILabel prizeGetTitle;
        private UILabel prizeGetValue;
        private UILabel winTimesTitle;
        private UILabel winTimesValue;
        private int WinnerRank= 3;

        public ItemRankGuild()
        {
            // Loads the row prefab by this resource path; the child names used in OnInitComponents
            // must exist in that prefab.
            this.Load("Faction/FactionWar/ItemRankGuild");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = this.FindChildComponent<UILabel>("Label_Name");
            rankTextItem = new UIRankTextItem(this.FindChild("RankTextItem"), "text_");
            guildFlagSprite = this.FindChildComponent<UISprite>("Sprite_guildFlag");
            levelValue = this.FindChildComponent<UILabel>("LvValue");
            guildTitleLabel = this.FindChildComponent<UILabel>("GuildTitle");
            // This title sits above guildValueLabel, which OnData fills with rankInfo.name; the
            // guild's own name goes to nameLabel instead.
            guildTitleLabel.text = Lang.GetValue(MoudleName.faction, "LeaderN");
            guildValueLabel = this.FindChildComponent<UILabel>("GuildValue");
            prizeGetTitle = this.FindChildComponent<UILabel>("PrizeGetTitle");
            prizeGetTitle.text = Lang.GetValue(MoudleName.factionWar, "getResource");
            prizeGetValue = this.FindChildComponent<UILabel>("PrizeGetValue");
            winTimesTitle = this.FindChildComponent<UILabel>("WinTimesTitle");
            winTimesTitle.text = Lang.GetValue(MoudleName.factionWar, "winTimes");
            winTimesValue = this.FindChildComponent<UILabel>("WinTimesValue");
        }

        protected override void OnData()
        {
            base.OnData();
            // If Data is null or not a GuildBattleRankInfo, the method returns and every widget
            // keeps the text it showed before.
            var rankInfo = this.Data as GuildBattleRankInfo;
            if (rankInfo == null)
            {
                return;
            }
            nameLabel.text = rankInfo.guildName;
            levelValue.text = rankInfo.level.ToString();
            guildValueLabel.text = rankInfo.name;
            prizeGetValue.text = rankInfo.getRes.ToString();
            List<GuildFlagTemplate> flagList = GuildManager.Singleton.GetGuildFlagTemplates();
            // This is a linear search, and the first template with a matching FlagId wins. If no
            // template matches, the sprite keeps its previous name.
            foreach (var guildFlagTemplate in flagList)
            {
                if (guildFlagTemplate.FlagId == rankInfo.Icon)
                {
                    guildFlagSprite.spriteName = guildFlagTemplate.FlagIcon.ToString();
                    break;
                }
            }
            // The win-count value is taken from the info's power field.
            winTimesValue.text = rankInfo.power.ToString();
            // The rank number is passed to UIRankTextItem, which was built in OnInitComponents
            // with the "text_" prefix.
            rankTextItem.SetRank(rankInfo.rank);
        }
    }
}
