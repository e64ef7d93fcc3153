/*
 * Lists the player's friends with their territory data, ordered by baodongLingdiCount, and shows
 * the remaining helpZhenyaTimes count. An empty friend list hides the list and shows the NoFriend
 * view, whose link opens the friend recommendation window.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class WindowFriendLingDi : UIWindow
    {
        private UIList playerList;
        private SimpleLabel helpCountLabel;
        private SimpleButton closeBtn;
        private GameObject noFriendObj;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            playerList = FindChildComponent<UIList>("PlayerList");
            playerList.Initialize<UIFriendLingDiItem>(8);
            helpCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Count");
            closeBtn = FindChildComponent<SimpleButton>("SimpleButton_Close");
            noFriendObj = FindChild("NoFriend");

            closeBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");

            helpCountLabel.Title = Lang.GetValue(MoudleName.lingdi, "zhenyaTimes2");

            UIView.AddMouseClickEvent(closeBtn.gameObject, OnClose);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddChildMouseClickEvent("Label_GoTo", OnGoto);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (Data == null)
            {
                return;
            }
            // Data must be a List of LingdiFriendInfoData; it is sorted in place, so the caller's
            // list order changes too.
            List<LingdiFriendInfoData> dataList = (List<LingdiFriendInfoData>)Data;
            
            helpCountLabel.Content = LingDiManager.Singleton.helpZhenyaTimes.ToString();
            // With no friends the list is hidden and never given a data provider.
            bool haveFriend = dataList.Count > 0;
            playerList.gameObject.SetActive(haveFriend);

            dataList.Sort(Sort);
            if (haveFriend)
            {
                playerList.SetDataProvider(dataList);
            }
            noFriendObj.gameObject.SetActive(!haveFriend);
        }

        private void OnGoto(object sender, EventArgs e)
        {
            // Opens the friend recommendation window and hides this one.
            WindowManager.ToggleView(Constant.WindowType.WINDOW_RECOMMEND_FRIEND, null);
            Hide();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Orders by baodongLingdiCount, highest first: counts 2, 7, 5 end up as 7, 5, 2. Equal
        /// counts return 0, and List.Sort does not keep their earlier order.
        /// </summary>
        private int Sort(LingdiFriendInfoData left, LingdiFriendInfoData right)
        {
            int l = left.baodongLingdiCount;
            int r = right.baodongLingdiCount;
            if (l > r)
            {
                return -1;
            }
            if (l < r)
            {
                return 1;
            }
            return 0;
        }
    }
}
