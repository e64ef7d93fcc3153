/*
 * A window that lists guild battle challenge records, together with the row type it uses. On init
 * it sets up the list with ItemFactionWarRecord rows and subscribes to GC_GUILD_BATTLE_RANK. Each
 * time the window is shown, it sends CG_GUILD_BATTLE_RANK with type 3. The handler fills the list
 * only when the reply's type is also 3. Each row reads a GuildBattleRankInfo and shows the
 * player's name, head, level, power and a win or lose sprite.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class WindowFactionWarRecord : UIWindow
    {
        private UILabel titleLabel;
        private UIList recordUiList;

        public WindowFactionWarRecord()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.factionWar, "challengeRecord");

            recordUiList = this.FindChildComponent<UIList>("RecordList");
            // The list creates ItemFactionWarRecord rows; SetDataProvider later gives each row a
            // GuildBattleRankInfo as its Data.
            recordUiList.Initialize<ItemFactionWarRecord>(5);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // The subscription is made here and only removed in OnDestroy, not on hide. A hidden
            // window therefore still updates its list when replies arrive.
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_RANK",
                GC_GUILD_BATTLE_RANK);

        }

        protected override void OnShow()
        {
            base.OnShow();
            // The request is sent on every show, so the list is refreshed each time the window
            // opens.
            GuildbattleCGMessage.CG_GUILD_BATTLE_RANK(3);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_RANK",
                GC_GUILD_BATTLE_RANK);
        }

        private void GC_GUILD_BATTLE_RANK(MessageObject msgObj)
        {
            // The payload must be an object[] with an int type at index 0 and a
            // List<GuildBattleRankInfo> at index 1. Any other shape throws InvalidCastException.
            object[] data = (object[])msgObj.MsgValue;
            int type = (int)data[0];
            List<GuildBattleRankInfo> list = (List<GuildBattleRankInfo>)data[1];

            // Replies with any type other than 3, the value requested in OnShow, are ignored and
            // leave the list unchanged.
            if (type == 3)
            {
                recordUiList.SetDataProvider<GuildBattleRankInfo>(list);
            }
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            // Hide keeps the window and its subscription alive; only OnDestroy unsubscribes.
            Hide();
        }
    }
    public class ItemFactionWarRecord : ListItem
    {
        private UISprite frameSprite;
        private Image headImage;
        private UIPlus playerNameLabel;
        private UILabel playerLevelLabel;
        private SimpleLabel fightingLabel;
        private UISprite resultSprite;

        public ItemFactionWarRecord()
        {
            this.Load("Faction/FactionWar/ItemFactionWarRecord");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            frameSprite = this.FindChildComponent<UISprite>("frameBg");
            headImage = this.FindChildComponent<Image>("headImage");
            playerNameLabel = this.FindChildComponent<UIPlus>("player_nameLabel");
            playerLevelLabel = this.FindChildComponent<UILabel>("player_levelLabel");
            fightingLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_fighting");
            fightingLabel.Title = Lang.GetValue(MoudleName.rank, "tabName1");
            resultSprite = this.FindChildComponent<UISprite>("Sprite_result");
        }

        protected override void OnData()
        {
            base.OnData();

            var recordInfo = this.Data as GuildBattleRankInfo;
            if (recordInfo == null)
            {
                return;
            }

            playerNameLabel.Text = recordInfo.name;
            headImage.Source = ResourcePath.GetCharHead(recordInfo.Icon.ToString());
            // For example, level 45 is shown as "Lv.45".
            playerLevelLabel.text = string.Format("Lv.{0}", recordInfo.level);
            fightingLabel.Content = recordInfo.power.ToString();
            HeroTemplate heroTpl = HeroManager.Singleton.GetHeroTemplate(recordInfo.leaderTempateId);
            if (heroTpl != null)
            {
                playerNameLabel.Color = ColorType.GetColorByStar(heroTpl.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTpl.Star);
            }
            // A true result picks the "text_win" sprite, and false picks "text_lose".
            resultSprite.spriteName = recordInfo.result ? "text_win" : "text_lose";
        }
    }
}
