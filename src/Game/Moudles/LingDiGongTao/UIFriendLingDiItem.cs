/*
 * Shows one row of a friend's territory list: the layout is loaded by path and its widgets are
 * bound once, then they are refilled each time a LingdiFriendInfoData is assigned. The row shows
 * the friend's name, head icon, level, counts of open, patrolling and rioting cities, and online
 * state, and the leader hero's star sets the name colour and frame. Pressing the go button stores
 * the friend's name in LingDiManager, asks the server for that friend's territories by uuid, and
 * hides the friend list window. The territory window then reads that stored name when the friend
 * reply arrives.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class UIFriendLingDiItem : ListItem
    {
        //好友领地信息

        Image itemImage;
        /// <summary>
        /// 名字
        /// </summary>
        UIPlus nameLabel;
        /// <summary>
        /// 头像的背景框
        /// </summary>
        UISprite framSprite;
        /// <summary>
        /// 玩家头像等级
        /// </summary>
        UILabel leveLabel;
        /// <summary>
        /// 占有城市
        /// </summary>
        SimpleLabel haveCityLabel;
        /// <summary>
        /// 巡逻城市
        /// </summary>
        SimpleLabel partolCityLabel;
        /// <summary>
        /// 暴动城市
        /// </summary>
        SimpleLabel riotCityLabel;
        /// <summary>
        /// 暴动图片
        /// </summary>
        UISprite riotSprite;
        /// <summary>
        /// 玩家状态 （离线时间 ）
        /// </summary>
        UILabel stateLabel;
        /// <summary>
        /// 跳转到领地面板
        /// </summary>
        SimpleButton goBtn;
        /// <summary>
        /// 好友领地信息
        /// </summary>
        LingdiFriendInfoData lingdiFriendInfoData;

        public UIFriendLingDiItem()
        {
            // Loads the row's layout from this resource path; every child name looked up in
            // OnInitComponents must exist in that layout.
            Load("LingDiGongTao/UIFriendLingDiItem");

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            itemImage = FindChildComponent<Image>("Image_Item");
            nameLabel = FindChildComponent<UIPlus>("Label_PlayerName");
            framSprite = FindChildComponent<UISprite>("Sprite_Frame");
            leveLabel = FindChildComponent<UILabel>("Label_PlayerLevel");
            haveCityLabel = FindChildComponent<SimpleLabel>("SimpleLabel_HaveCity");
            partolCityLabel = FindChildComponent<SimpleLabel>("SimpleLabel_PartolCity");
            riotCityLabel = FindChildComponent<SimpleLabel>("SimpleLabel_RiotCity");
            riotSprite = FindChildComponent<UISprite>("Sprite_Riot");
            stateLabel = FindChildComponent<UILabel>("Label_State");
            goBtn = FindChildComponent<SimpleButton>("SimpleButton_Go");

            // Titles are fixed text set once here, so OnData only has to fill the Content of the
            // three counters.
            haveCityLabel.Title = Lang.GetValue(MoudleName.lingdi, "friendHaveCity");
            partolCityLabel.Title = Lang.GetValue(MoudleName.lingdi, "friendPartolCity");
            riotCityLabel.Title = Lang.GetValue(MoudleName.lingdi, "friendRiotCity");
            goBtn.Label = Lang.GetValue(MoudleName.lingdi, "friendEnter");

            UIView.AddMouseClickEvent(goBtn.gameObject, OnClickGo);
        }

        protected override void OnData()
        {
            base.OnData();
            // The list must hand each row a LingdiFriendInfoData; the as-cast gives null for any
            // other type, and every line below reads from it.
            lingdiFriendInfoData = Data as LingdiFriendInfoData;

            nameLabel.Text = lingdiFriendInfoData.name;
            // The head icon comes from the hero template named by iconTemplateId, and the code
            // expects that template to exist, unlike the leader template, which is null-checked
            // below.
            int iconId = HeroManager.Singleton.GetHeroTemplate(lingdiFriendInfoData.iconTemplateId).Icon;
            HeroTemplate leaderTemplate = HeroManager.Singleton.GetHeroTemplate(lingdiFriendInfoData.leaderTempateId);
            // When there is no leader template, the name colour and frame keep whatever values
            // they already had.
            if (leaderTemplate != null)
            {
                nameLabel.Color = ColorType.GetColorByStar(leaderTemplate.Star);
                framSprite.spriteName = ColorType.GetFrameByStar(leaderTemplate.Star);
            }
            itemImage.Source = ResourcePath.GetCharHead(iconId.ToString());
            leveLabel.text = Lang.GetValue(MoudleName.heroWindow, "textLevel", lingdiFriendInfoData.level);

            haveCityLabel.Content = lingdiFriendInfoData.openLingdiCount.ToString();
            partolCityLabel.Content = lingdiFriendInfoData.patrolLingdiCount.ToString();
            riotCityLabel.Content = lingdiFriendInfoData.baodongLingdiCount.ToString();
            // The riot marker appears only when at least one city is rioting: a baodongLingdiCount
            // of 0 hides it, and 2 shows it.
            riotSprite.gameObject.SetActive(lingdiFriendInfoData.baodongLingdiCount > 0);
            // The online-state text is built from both the last login time and the last logout
            // time.
            stateLabel.text = TimeUtils.GetOnLineState(lingdiFriendInfoData.lastLoginTime, lingdiFriendInfoData.lastLogoutTime);
        }

        private void OnClickGo(object sender, System.EventArgs e)
        {
            // The name is stored before the request because the territory window's
            // GC_LINGDI_FRIEND handler shows LingDiManager.friendName, while the friend uuid
            // itself is taken from the reply.
            LingDiManager.Singleton.friendName = lingdiFriendInfoData.name;
            LingdiCGMessage.CG_LINGDI_FRIEND(lingdiFriendInfoData.uuid);
            WindowManager.HideWindow(Constant.WindowType.WINDOW_FRIEND_LINGDI);
        }
    }
}
