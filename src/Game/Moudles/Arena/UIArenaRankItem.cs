/*
 * Shows one row of the arena rank list. The row holds the player's name, level, rank text, head
 * icon, reward drops and a button to view that player's formation. OnInitComponents finds the
 * widgets, sets fixed captions and remembers the prefab's background sprite. OnData fills the row
 * from an ArenaRankData: the player's own row gets the gold background, and the leader hero's star
 * sets the name colour and frame.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Utils;
    using Assets.Scripts.Game.Widget;
    using System;

    public class UIArenaRankItem : ListItem
    {
        /// <summary>
        /// Background sprite used only for the row whose uuid matches the local player.
        /// </summary>
        private const string MySelfBg = "bg_gold";

        private DropInfosDisplay dropInfosDisplay;
        private UIPlus nameLbl;
        private UILabel lvlLbl;
        private Image iconImage;
        private UISprite frameSprite;
        private UIRankTextItem rankTextItem;
        private ArenaRankData rankData;
        private UISprite spBg;
        private string defaultBg;
        private UILabel Label_ButtonTitle;
        private UILabel Label_RewardName;

        public UIArenaRankItem()
        {
            Load("Arena/Item_BattleRank", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            Label_ButtonTitle = FindChildComponent<UILabel>("Label_ButtonTitle");
            Label_ButtonTitle.text = Lang.GetValue(MoudleName.rank, "checkFormation");
            Label_RewardName = FindChildComponent<UILabel>("Label_RewardName");
            Label_RewardName.text = Lang.GetValue(MoudleName.rank, "reward");
            dropInfosDisplay = new DropInfosDisplay(FindChild("Prizes"), false, true, 
                                                    RewardStyle.Horizontal, 45, true, true);
            nameLbl = FindChildComponent<UIPlus>("Label_Name");
            lvlLbl = FindChildComponent<UILabel>("Label_Lv");
            rankTextItem = new UIRankTextItem(FindChild("RankTextItem"), "text_");
            iconImage = FindChildComponent<Image>("ItemImage");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            spBg = FindChildComponent<UISprite>("Sprite_Bg");
            // The prefab's own background is remembered so a row reused for another player
            // switches back from gold.
            defaultBg = spBg.spriteName;
            // The view button sends a character-info request for rankData's uuid, so it needs
            // OnData to have run first.
            AddChildMouseClickEvent("IconButton_View", OnViewFormation);
        }

        private void OnViewFormation(object sender, EventArgs e)
        {
            FriendCGMessage.CG_OTHER_CHARACTER_INFO(rankData.uuid);
        }

        protected override void OnData()
        {
            base.OnData();

            rankData = Data as ArenaRankData;

            if (rankData != null)
            {
                nameLbl.Text = rankData.name;
                lvlLbl.text = rankData.level.ToString();
                // The reward id goes to the DropInfosDisplay, which was built for horizontal
                // layout.
                dropInfosDisplay.Data = rankData.rewardId;
                rankTextItem.SetRank(rankData.rank);
                iconImage.Source = ResourcePath.GetCharHead(rankData.icon.ToString());

                var isMe = rankData.uuid == PlayerModelLocator.Singleton.character.roleUUID;
                spBg.spriteName = isMe ? MySelfBg : defaultBg;

                // Name colour and frame come from the leader hero's star. When the template lookup
                // returns null, both keep their earlier values.
                var hero = HeroManager.Singleton.GetHeroTemplate(rankData.leaderTemplateId);
                if (hero != null)
                {
                    nameLbl.Color = ColorType.GetColorByStar(hero.Star);
                    frameSprite.spriteName = ColorType.GetFrameByStar(hero.Star);
                }
            }
        }
    }
}
