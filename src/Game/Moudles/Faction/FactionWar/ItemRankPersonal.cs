/*
 * A list row that shows one player's line in the guild battle ranking. OnData keeps the row's
 * GuildBattleRankInfo in personalInfo and fills the name, head image, level, guild name, resource
 * gain and rank. It looks up the leader hero template so the name colour and frame follow that
 * hero's star count. The formation button is wired once at init, and its handler reads
 * personalInfo when clicked, so it always acts on the data from the latest OnData.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class ItemRankPersonal : ListItem
    {
        private UIPlus nameLabel;
        private UIRankTextItem rankTextItem;
        private UISprite frameSprite;
        private Image iconImage;
        private UILabel levelValue;
        private UILabel guildTitleLabel;
        private UILabel guildValueLabel;
        private UILabel prizeGetTitle;
        private UILabel prizeGetValue;
        private SimpleButton viewFormationBtn;
        /// <summary>
        /// Shared by OnData and the click handler. It becomes null when Data is not a
        /// GuildBattleRankInfo, and the formation button then does nothing.
        /// </summary>
        private GuildBattleRankInfo personalInfo;

        public ItemRankPersonal()
        {
            this.Load("Faction/FactionWar/ItemRankPersonal");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = this.FindChildComponent<UIPlus>("Label_Name");
            rankTextItem = new UIRankTextItem(this.FindChild("RankTextItem"), "text_");
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Frame");
            iconImage = this.FindChildComponent<Image>("ItemImage");
            levelValue = this.FindChildComponent<UILabel>("LvValue");
            guildTitleLabel = this.FindChildComponent<UILabel>("GuildTitle");
            guildTitleLabel.text = Lang.GetValue(MoudleName.chatWindow, "faction");
            guildValueLabel = this.FindChildComponent<UILabel>("GuildValue");
            prizeGetTitle = this.FindChildComponent<UILabel>("PrizeGetTitle");
            prizeGetTitle.text = Lang.GetValue(MoudleName.factionWar, "getResource");
            prizeGetValue = this.FindChildComponent<UILabel>("PrizeGetValue");
            viewFormationBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Formation");
            viewFormationBtn.Label = Lang.GetValue(MoudleName.rank, "checkFormation");
            // The handler is registered once per row instance. Rows that are reused for other
            // entries therefore act on whatever personalInfo holds at click time.
            UIView.AddMouseClickEvent(viewFormationBtn.gameObject, OnClickedFormation);
        }

        protected override void OnData()
        {
            base.OnData();
            // A failed cast stores null here, which makes the formation button inert. The other
            // widgets keep their previous content.
            personalInfo = this.Data as GuildBattleRankInfo;
            if (personalInfo == null)
            {
                return;
            }
            nameLabel.Text = personalInfo.name;
            // The head image path is built from the numeric Icon value turned into a string.
            iconImage.Source = ResourcePath.GetCharHead(personalInfo.Icon.ToString());
            levelValue.text = personalInfo.level.ToString();
            guildValueLabel.text = personalInfo.guildName;
            // If no template is found for leaderTempateId, the name colour and frame sprite are
            // left as they were.
            HeroTemplate heroTpl = HeroManager.Singleton.GetHeroTemplate(personalInfo.leaderTempateId);
            if (heroTpl != null)
            {
                nameLabel.Color = ColorType.GetColorByStar(heroTpl.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTpl.Star);
            }
            prizeGetValue.text = personalInfo.getRes.ToString();
            rankTextItem.SetRank(personalInfo.rank);
        }

        private void OnClickedFormation(object sender, System.EventArgs e)
        {
            if (personalInfo != null)
            {
                // Sends a character-info request keyed by charId; this row does not display any
                // result itself.
                FriendCGMessage.CG_OTHER_CHARACTER_INFO(personalInfo.charId);
            }
        }
    }
}
