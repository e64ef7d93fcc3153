/*
 * Renders one guild member as a list row and handles its three click actions. OnInitComponents
 * must run first, because it looks up every child widget, sets the localized button labels and
 * titles, and registers the exit, affairs and head-image clicks. OnData reads the bound
 * GuildMemberData and compares its role id with the local character's to decide whether the row is
 * the player's own. It then fills the labels, colours and buttons, keeping the member and the self
 * flag in fields that the click handlers read later. The contribution tip is chosen from the
 * number of days since the member's last contribution, as computed by TimeToDays.
 */
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using System;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Config;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class FactionMemberItem:ListItem
    {
        #region components;
        private UISprite itemBgSprite;
        private UISprite frameSprite;
        private Image headImage;//头像
        private SimpleLabel levelSimpleLabel; //等级
        private Game.UI.UIPlus playerNameLabel; //角色名
        private UILabel playerStateLabel; //在线状态
        private SimpleLabel contributionLabel;//贡献度
        private SimpleLabel fightingLabel;//战斗力
        private SimpleLabel rankLabel;//排行
        private SimpleButton exitButton;//退出按钮
        private SimpleButton affairsButton;//事务按钮
        private UILabel tipLabel;//提示
        private UILabel postLabel;//军团职位名称

        #endregion components;


        /// <summary>
        /// Set on each OnData call; true when the bound member is the local character.
        /// </summary>
        private bool isPlayerSelf = false;
        /// <summary>
        /// The member shown by this row; the affairs and view-info handlers read it.
        /// </summary>
        private GuildMemberData memberData;
        public FactionMemberItem()
        {
            // Loads the row's prefab; every child name looked up in OnInitComponents must exist in
            // it.
            this.Load("Faction/FactionMemberItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemBgSprite = FindChildComponent<UISprite>("item_bg");
            frameSprite = FindChildComponent<UISprite>("frameBg");
            headImage = FindChildComponent<Image>("headImage");
            levelSimpleLabel = FindChildComponent<SimpleLabel>("SimpleLabel_level");
            playerNameLabel = FindChildComponent<Game.UI.UIPlus>("player_nameLabel");
            playerStateLabel = FindChildComponent<UILabel>("player_stateLabel");
            contributionLabel = FindChildComponent<SimpleLabel>("SimpleLabel_contribution");
            fightingLabel = FindChildComponent<SimpleLabel>("SimpleLabel_fighting");
            rankLabel = FindChildComponent<SimpleLabel>("SimpleLabel_rank");
            exitButton = FindChildComponent<SimpleButton>("SimpleButton_Exit");
            exitButton.Label = Lang.GetValue(MoudleName.faction, "quitFaction");
            affairsButton = FindChildComponent<SimpleButton>("SimpleButton_Affairs");
            affairsButton.Label = Lang.GetValue(MoudleName.faction, "affairs");
            tipLabel = FindChildComponent<UILabel>("player_tipLabel");
            postLabel = FindChildComponent<UILabel>("postLabel");
            // The handlers read memberData, so they rely on OnData having bound a member before
            // any click.
            UIView.AddMouseClickEvent(exitButton.gameObject,OnExit);
            UIView.AddMouseClickEvent(affairsButton.gameObject,OnAffairs);
            UIView.AddMouseClickEvent(headImage.gameObject,OnViewInfo);

            contributionLabel.Title = Lang.GetValue(MoudleName.faction,"selfContribution");   //个人贡献
            fightingLabel.Title = Lang.GetValue(MoudleName.faction, "fightPower");  //战力
            rankLabel.Title = Lang.GetValue(MoudleName.faction, "totalContribRank");  //总贡献排行
        }

        protected override void OnData()
        {
            base.OnData();
            // A missing or differently typed Data leaves every widget as it was last set.
            memberData = Data as GuildMemberData;
            if (memberData == null) return;
            isPlayerSelf = memberData.roleUUID == PlayerModelLocator.Singleton.character.roleUUID ? true : false;
            // The player's own row gets a tinted background and every other row gets plain white,
            // so a reused row never keeps the tint.
            itemBgSprite.color = isPlayerSelf ? new UnityEngine.Color(1,1,0.8039216f) : new UnityEngine.Color(1,1,1f);
            // Only the player's own row offers leaving the guild; only other members' rows offer
            // the affairs action.
            exitButton.IsActive = isPlayerSelf;
            affairsButton.IsActive = !isPlayerSelf;
            string state = memberData.isOnline ? Lang.GetValue(MoudleName.friend,"online") : Lang.GetValue(MoudleName.friend,"offline");
            // Wraps the state text in an NGUI colour tag, [RRGGBB]text[-], with one colour for
            // online and another for offline.
            playerStateLabel.text = string.Format("[{0}]{1}[-]", memberData.isOnline ? "00FF00" : "FEEDD0",state);
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(memberData.leaderTempateId);
            playerNameLabel.Text = memberData.name;
            // Name colour and frame follow the leader hero's star rating; without a template, both
            // keep whatever they were last set to.
            if (heroTemplate != null)
            {
                playerNameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
            }
            headImage.Source = ResourcePath.GetCharHead(memberData.icon.ToString());
            levelSimpleLabel.Content = memberData.level.ToString();

            contributionLabel.Content = memberData.curContrib.ToString();
            rankLabel.Content = memberData.contribRank.ToString();
            fightingLabel.Content = memberData.zhanli.ToString();
            postLabel.text = GuildManager.Singleton.GetGuildMemberRankLevel(memberData.guildRank);
            // TimeToDays returns 0 for a contribution made today and a negative value for a
            // timestamp later than server time, so both cases take the "today" branch.
            int days = TimeToDays(memberData.lastContriTime);
            if (days <= 0)
            {
                // For today, a contriNumber of 0 or less means no contribution; otherwise the
                // currency type picks the text, and only the non-silver text includes the amount.
                if (memberData.contriNumber <= 0)
                {
                    tipLabel.text = Lang.GetValue(MoudleName.faction,"todayNoContrib");
                }
                else
                {
                    if (memberData.contriType == (int)RewardConstent.CurrencyRewardType.Siliver)
                    {                      
                        tipLabel.text = Lang.GetValue(MoudleName.faction, "todaySilver");
                    }
                    else
                    {
                        tipLabel.text = Lang.GetValue(MoudleName.faction,"todayYuanBao", new object[1] { memberData.contriNumber });
                    }
                }
                
            }
            else
            {
                // The shown gap is capped at 7, so 12 days shows 7 and 3 days shows 3.
                int day = days >= 7 ? 7 : days;
                tipLabel.text = Lang.GetValue(MoudleName.faction,"someDayNoContrib", new object[1] { day });
            }
        }


        /// <summary>
        /// Counts days between a timestamp and the current server time using only calendar fields,
        /// so the time of day is ignored and every month counts as 30 days. The formula reduces to
        /// ((endYear - startYear) * 12 + endMonth - startMonth) * 30 + endDay - startDay; for
        /// example, March 5 to March 8 of the same year gives 0 * 30 + 8 - 5 = 3.
        /// </summary>
        private int TimeToDays(long time)
        {
            DateTime startTime = TimeUtils.GET_DATETIME(time);
            int startYear = startTime.Year;
            int startMonth = startTime.Month;
            int startDay = startTime.Day;
            DateTime endTime = TimeUtils.GET_DATETIME(TimeUtils.GetServerTimeStampNow);
            int days = ((endTime.Year - 1 - startYear) * 12 + 12 + endTime.Month - startMonth) * 30 + endTime.Day - startDay;
            return days;
        }

        private void OnExit(object sender,EventArgs eventArgs)
        {
            // Asks for confirmation first; the quit message is sent only when the player accepts,
            // and cancelling does nothing.
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.faction,"LeaveResure"), true, delegate(bool isOk)
            {
                if (isOk)
                    GuildCGMessage.CG_GUILD_QUIT();
            }, null, null, string.Empty, string.Empty, false, false);
        }

        private void OnAffairs(object sender,EventArgs eventArgs)
        {
            // Toggles the affairs window, passing the bound member as its data.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTION_AFFAIRS, memberData);
        }

        private void OnViewInfo(object sender, EventArgs e)
        {
            // Recomputed here instead of reading isPlayerSelf; both compare the same two role ids.
            bool isSelf = memberData.roleUUID == PlayerModelLocator.Singleton.character.roleUUID ? true : false;

            if (isSelf)
            {
                string tip = Lang.GetValue(MoudleName.rank, "tipClickYourself");
                BubbleManager.Instance.ShowBubble(tip);
            }
            else
            {
                // The list type is set to MyFriend before the friend window opens with this data.
                FriendManager.Singleton.ListType = FriendManager.FriendType.MyFriend;
                // Builds the friend-window data from the member; power is narrowed to int, and the
                // guild name comes from the shared guild model rather than from the member.
                FriendInfoData data = new FriendInfoData
                {
                    name = memberData.name,
                    level = memberData.level,
                    roleUUID = memberData.roleUUID,
                    power = (int)memberData.zhanli,
                    icon = memberData.icon,
                    leaderTempateId = memberData.leaderTempateId,
                    armyName = GuildModelLocator.Singleton.guidData.name,
                };
                WindowManager.ToggleView(Constant.WindowType.WINDOW_FRIEND, data);
            }
        }
    }
}
