/*
 * Main territory window. It builds six city slots from the first six territory templates, then on
 * each show asks the server for either the player's own territories or the current friend's, with
 * a loading state until the reply comes. Reply notifications set LingDiManager's view type and
 * fill the slots. Own-territory replies also register patrol heroes, update the help count and may
 * open a battle reward tip. The friend button requests the friend list, which opens the friend
 * list window, and the back button requests the player's own territories again. Subscriptions and
 * slot timers are released in OnDestroy.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class WindowLingDiGongTao : UIWindow
    {
        /// <summary>
        /// 帮助的次数
        /// </summary>
        SimpleLabel helpCountLabel;
        /// <summary>
        /// 领地列表
        /// </summary>
        List<UILingDiItem> lingDiList;
        /// <summary>
        /// 返回我的领地按钮
        /// </summary>
        IconButton backBtn;
        /// <summary>
        /// 好友的名字
        /// </summary>
        GameObject friendNameObj;
        /// <summary>
        /// 好友名字 的文本框
        /// </summary>
        UILabel friendNameLabel;

        public WindowLingDiGongTao() { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            RaidUIManager.Instance.Init();
            friendNameObj = FindChild("FriendName");
            friendNameLabel = FindChildComponent<UILabel>("Label_FriendName");
            helpCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_HelpCount");
            helpCountLabel.Title = Lang.GetValue(MoudleName.lingdi, "zhenyaTimes");

            lingDiList = new List<UILingDiItem>();
            List<LingdiTemplate> lingdiTemplates = LingDiManager.Singleton.LingdiTemplateList;

            // There are exactly six slots, named UILingDiItem1 to UILingDiItem6, so
            // LingdiTemplateList must hold at least six templates for this indexing to work.
            for (int i = 0; i < 6; i++)
            {
                UILingDiItem item = new UILingDiItem(FindChild("UILingDiItem" + (i + 1)));
                lingDiList.Add(item);

                item.InitTemplate(lingdiTemplates[i]);
                // The slot index passed here matches its position in lingDiList and in the
                // template list.
                item.SetIndex(i);
            }

            backBtn = FindChildComponent<IconButton>("IconButton_Back");

            AddChildMouseClickEvent("IconButton_Friend", OnFriend);
            UIView.AddMouseClickEvent(backBtn.gameObject, OnBack);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // The friend name bar stays hidden until UpdateLingDi sees the friend view.
            friendNameObj.SetActive(false);

            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI, GC_LINGDI);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI_FRIENDS, GC_LINGDI_FRIENDS);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI_FRIEND, GC_LINGDI_FRIEND);
            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI_REFRESH_ZHENYA_TIMES, GC_LINGDI_REFRESH_ZHENYA_TIMES);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var item in lingDiList)
            {
                item.ClockClear();
            }

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI, GC_LINGDI);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI_FRIENDS, GC_LINGDI_FRIENDS);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI_FRIEND, GC_LINGDI_FRIEND);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI_REFRESH_ZHENYA_TIMES, GC_LINGDI_REFRESH_ZHENYA_TIMES);
        }

        protected override void OnShow()
        {
            // The loading state stays on until GC_LINGDI or GC_LINGDI_FRIEND turns it off.
            SetLoading(true, 5, true, false);

            // The request depends on the view type left over from before, so reopening the window
            // while viewing a friend requests that friend's territories again.
            if (LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self)
            {
                LingdiCGMessage.CG_LINGDI();
            }
            else
            {
                LingdiCGMessage.CG_LINGDI_FRIEND(LingDiManager.Singleton.friendUuid);
            }
        }

        private void GC_LINGDI(MessageObject eb)
        {
            SetLoading(false, 5, true, false);

            // The payload is an object array holding the help count as an int and the territory
            // list.
            object[] objs = (object[])eb.MsgValue;
            int times = (int)objs[0];
            List<LingdiInfoData> lingdiInfos = (List<LingdiInfoData>)objs[1];

            // The type is set before UpdateLingDi so that the slots and the back button reflect
            // the player's own view.
            LingDiManager.Singleton.currentType = LingDiManager.LingdiType.self;
            LingDiManager.Singleton.AddPatrolHeros(lingdiInfos);

            UpdateLingDi(lingdiInfos);
            UpdateZhenyaTimes(times);

            // currentType was just set to self, so only battleStageId decides here. If a returned
            // city's template stage matches it, that stage's box is shown once as a prize tip.
            // battleStageId is then reset to 0 whether or not a match was found.
            if (LingDiManager.Singleton.currentType == LingDiManager.LingdiType.self
                && LingDiManager.Singleton.battleStageId != 0)
            {
                foreach (var item in lingdiInfos)
                {
                    LingdiTemplate lingdiTemplate = LingDiManager.Singleton.GetLingdiTemplate(item.tempateId);
                    if (lingdiTemplate.StageId == LingDiManager.Singleton.battleStageId)
                    {
                        RaidStageTemplate raidTemplate = RaidManager.Instance.GetRaidStageTemplate(LingDiManager.Singleton.battleStageId);
                        WindowPrizeTip.OpenPrizeTip(raidTemplate.StageBox, Lang.GetValue(MoudleName.lingdi, "battleRewardTitle"), Lang.GetValue(MoudleName.lingdi, "battleRewardText"));
                        break;
                    }
                }

                LingDiManager.Singleton.battleStageId = 0;
            }
        }

        private void GC_LINGDI_FRIENDS(MessageObject eb)
        {
            List<LingdiFriendInfoData> lingdiFriendInfos = (List<LingdiFriendInfoData>)eb.MsgValue;

            // Toggles the friend list window with the received list as its data.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FRIEND_LINGDI, lingdiFriendInfos);
        }

        private void GC_LINGDI_FRIEND(MessageObject eb)
        {
            SetLoading(false, 5, true, false);

            // The payload is an object array holding the friend's uuid as a long and that friend's
            // territory list.
            object[] objs = (object[])eb.MsgValue;
            long uuid = (long)objs[0];
            List<LingdiInfoData> lingdiInfos = (List<LingdiInfoData>)objs[1];

            // The friend name shown by UpdateLingDi was stored earlier by the friend row's click,
            // not by this reply.
            LingDiManager.Singleton.currentType = LingDiManager.LingdiType.friend;
            LingDiManager.Singleton.friendUuid = uuid;

            UpdateLingDi(lingdiInfos);
        }

        private void GC_LINGDI_REFRESH_ZHENYA_TIMES(MessageObject eb)
        {
            int times = (int)eb.MsgValue;
            UpdateZhenyaTimes(times);
        }

        private void OnFriend(object sender, System.EventArgs e)
        {
            LingdiCGMessage.CG_LINGDI_FRIENDS();
        }

        private void OnBack(object sender, System.EventArgs e)
        {
            LingdiCGMessage.CG_LINGDI();
        }

        /// <summary>
        /// Fills the slots in order: the first count slots get server entries, the next slot is
        /// empty but unlocked, and the rest are locked. For example, 2 entries give slots 0–1 data,
        /// slot 2 empty and unlocked, and slots 3–5 locked. With six or more entries, every slot
        /// gets data and any extra entries are ignored.
        /// </summary>
        private void UpdateLingDi(List<LingdiInfoData> lingdiInfos)
        {
            bool isFriend = LingDiManager.Singleton.currentType == LingDiManager.LingdiType.friend;

            backBtn.IsActive = isFriend;
            friendNameLabel.text = isFriend ? LingDiManager.Singleton.friendName : string.Empty;
            friendNameObj.SetActive(isFriend);

            int j = 0;
            int count = lingdiInfos.Count;
            foreach (var item in lingDiList)
            {
                if (j < count)
                {
                    item.SetData(lingdiInfos[j]);
                }
                else if (j == count)
                {
                    item.SetData(null);
                }
                else
                {
                    item.SetData(null, false);
                }

                j++;
            }
        }

        private void UpdateZhenyaTimes(int times)
        {
            helpCountLabel.Content = times.ToString();
            // The count is also kept in LingDiManager so that other windows can read it.
            LingDiManager.Singleton.helpZhenyaTimes = times;
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            // Closing does not hide the window directly; it switches the current window to the
            // challenge tower.
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_CHALLENGE_TOWER;
        }

        protected override void OnHide()
        {
            base.OnHide();
        }
    }
}
