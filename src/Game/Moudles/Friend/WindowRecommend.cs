/*
 * Lists recommended players and lets the user refresh the list at a limited rate. The window
 * subscribes to RECOMMEND_LIST_UPDATE when its widgets are built and drops that subscription on
 * destroy; the list arrives through that notification, and UpdateListResult binds it to the rows.
 * A refresh starts a named timer whose ticks drive a countdown label and re-enable the button when
 * time runs out. Both OnShow and the refresh button skip the request while that timer is running.
 * Each row is a RecommendFriendItem that can open the profile window or send a friend invite.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Friend
{
    public class WindowRecommend : UIWindow
    {
        private UIList m_FriendList;
        private TimerClock refreshClock;
        /// <summary>
        /// A fixed id, so OnDestroy can remove the same clock from TimerManager.
        /// </summary>
        string refreshClockId = "windowRecommend_refresh_clock";

        private UILabel label_Time;
        private SimpleButton refreshBtn;
        private BtnColorGrayControl colorGrayControl;

        public WindowRecommend()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            
            UILabel label_Name = FindChildComponent<UILabel>("Label_Name");
            label_Name.text = Lang.GetValue(MoudleName.friend, "recommendTitle");

            m_FriendList = FindChildComponent<UIList>("RecommendList");
            m_FriendList.Initialize<RecommendFriendItem>(8);

            refreshBtn = FindChildComponent<SimpleButton>("SimpleButton_Refresh");
            refreshBtn.Label = Lang.GetValue(MoudleName.friend, "recommendRefresh");

            AddChildMouseClickEvent("SimpleButton_Refresh", OnClickRefresh);
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            colorGrayControl = FindChildComponent<BtnColorGrayControl>("SimpleButton_Refresh");
            label_Time = FindChildComponent<UILabel>("Label_Time");

            // Paired with the UnSubscribe in OnDestroy.
            NotificationManager.Instance.Subscribe(NotificationType.RECOMMEND_LIST_UPDATE, UpdateListResult);
            // Starts the list empty so that no rows show before the first reply.
            Clear();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // 刷新时间内不重复请求数据
            if (refreshClock != null && refreshClock.IsRunning)
                return;
            // Opening the window requests the list only when no cooldown is running; during a
            // cooldown the rows from the last reply stay.
            FriendManager.Singleton.RequestList(FriendManager.FriendType.Recommend);
        }

        void OnClickClose(object sender, EventArgs e)
        {
            Hide();
        }

        void UpdateListResult(MessageObject eb)
        {
            // MsgValue is cast directly, so a payload that is not a List<FriendInfoData> throws
            // InvalidCastException.
            List<FriendInfoData> data = (List<FriendInfoData>)eb.MsgValue;
            m_FriendList.SetDataProvider(data, true);
        }

        void OnClickRefresh(object sender, EventArgs e)
        {
            // 刷新时间内不重复请求数据
            if (refreshClock != null && refreshClock.IsRunning)
                return;
            refreshClock = TimerManager.Instance.Add(refreshClockId, 10, -1, 1, 1000);
            label_Time.text = string.Empty;
            // Removing the handler before adding it keeps OnUpdateClock attached only once, even
            // if Add hands back a clock that already has it.
            refreshClock.OnUpdate -= OnUpdateClock;
            refreshClock.OnUpdate += OnUpdateClock;
            // The button stays greyed until OnUpdateClock sees the clock stop or reach zero;
            // either way, the IsRunning check above blocks repeated clicks.
            colorGrayControl.IsEnabled = false;
            FriendManager.Singleton.RequestList(FriendManager.FriendType.Recommend);
        }

        /// <summary>
        /// Runs on each clock tick. While time is left, the label shows the remaining time followed
        /// by the localized seconds suffix; otherwise the label is cleared and the button is
        /// enabled again.
        /// </summary>
        void OnUpdateClock(float p)
        {
            if (refreshClock != null && refreshClock.IsRunning && refreshClock.LeftTime > 0)
            {
                label_Time.text = refreshClock.LeftTimeString + Lang.GetValue(MoudleName.friend, "secendsRefresh");
            }
            else
            {
                label_Time.text = string.Empty;
                colorGrayControl.IsEnabled = true;
            }
        }

        public override void Clear()
        {
            // Empties the rows by binding an empty list.
            m_FriendList.SetDataProvider(new List<FriendInfoData>(), true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The clock exists only after the first refresh, so it is stopped and removed by its
            // id only in that case.
            if (refreshClock != null)
            {
                refreshClock.Stop();
                TimerManager.Instance.Remove(refreshClockId);
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.RECOMMEND_LIST_UPDATE, UpdateListResult);
        }
    }

    #region UIFriendItem

    /// <summary>
    /// One row of the recommended list, loaded from the Friend/UIRecommendItem layout in its
    /// constructor. Clicking the icon opens the profile window, and clicking the button sends an
    /// invite.
    /// </summary>
    class RecommendFriendItem : ListItem
    {
        Image iconImage;
        UILabel leveLabel;
        UIPlus nameLabel;
        UISprite frameSprite;
        UILabel powerLabel;
        UILabel guildLabel;
        UISprite vipSprite;
        UILabel statusLabel;
        SimpleButton addFriendBtn;

        FriendInfoData friendInfoData;

        public RecommendFriendItem()
        {
            Load("Friend/UIRecommendItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            iconImage = FindChildComponent<Image>("Image_Icon");
            leveLabel = FindChildComponent<UILabel>("Label_Level");
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            powerLabel = FindChildComponent<UILabel>("Label_Power_Value");
            guildLabel = FindChildComponent<UILabel>("Label_Guild_Value");
            vipSprite = FindChildComponent<UISprite>("Sprite_Vip");
            statusLabel = FindChildComponent<UILabel>("Label_Status");

            UILabel label_Power = FindChildComponent<UILabel>("Label_Power");
            label_Power.text = Lang.GetValue(MoudleName.friend, "fight");
            UILabel label_Guild = FindChildComponent<UILabel>("Label_Guild");
            label_Guild.text = Lang.GetValue(MoudleName.friend, "faction");

            AddChildMouseClickEvent("ItemIcon", OnFriendInfo);
            addFriendBtn = FindChildComponent<SimpleButton>("SimpleButton_AddFriend");
            addFriendBtn.Label = Lang.GetValue(MoudleName.friend, "recommendAdd");
            AddMouseClickEvent(addFriendBtn.gameObject, OnAddFriend);
        }

        protected override void OnData()
        {
            base.OnData();
            friendInfoData = Data as FriendInfoData;
            iconImage.Source = Config.ResourcePath.GetCharHead(friendInfoData.icon.ToString());
            nameLabel.Text = friendInfoData.name;

            Template.Hero.HeroTemplate tempData = HeroManager.Singleton.GetHeroTemplate(friendInfoData.leaderTempateId);
            if (tempData != null)
            {
                nameLabel.Color = ColorType.GetColorByStar(tempData.Star);
                frameSprite.spriteName = ColorType.GetFrameByStar(tempData.Star);
            }
            // Unlike WindowFriendInfo, level is shown without a prefix and power as a plain
            // number.
            leveLabel.text = friendInfoData.level.ToString();
            powerLabel.text = friendInfoData.power.ToString();

            guildLabel.text = guildLabel.text =
                string.IsNullOrEmpty(friendInfoData.armyName) ?
                Lang.GetValue(MoudleName.friend, "noHaveFaction") : friendInfoData.armyName;

            // The VIP mark shows only when vipLevel is above zero. The status is the online-state
            // text from TimeUtils wrapped in an NGUI color tag: 00FF00 when online, 733701
            // otherwise.
            vipSprite.gameObject.SetActive(friendInfoData.vipLevel > 0);
            var tip = TimeUtils.GetOnLineState(friendInfoData.isOnline, friendInfoData.lastLogoutTime);
            statusLabel.text = string.Format("[{0}]{1}[-]", friendInfoData.isOnline ? "00FF00" : "733701", tip);
        }

        void OnFriendInfo(object sender, EventArgs e)
        {
            if (friendInfoData != null)
            {
                // ListType is set to Recommend before ToggleView opens the profile window with
                // this row's data.
                FriendManager.Singleton.ListType = FriendManager.FriendType.Recommend;
                WindowManager.ToggleView(WindowType.WINDOW_FRIEND, friendInfoData);
            }
        }

        void OnAddFriend(object sender, EventArgs e)
        {
            // Sends the invite with no confirmation and leaves the row as it is.
            Message.Message.FriendCGMessage.CG_INVITE_FRIEND(friendInfoData.roleUUID, friendInfoData.name);
        }
    }
    #endregion
}
