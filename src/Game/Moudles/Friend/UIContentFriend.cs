/*
 * Shows the player's friends, their count against a maximum, and buttons to add a friend by name
 * or open recommendations. FRIEND_LIST_UPDATE carries the friend list and the maximum count. The
 * handler writes the count label, sorts the list in place with Sort, and binds it to the list
 * widget, whose items run in MyFriend mode.
 */
using Assets.Scripts.Core.World;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;


using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Famous;


namespace Assets.Scripts.Game.Moudles.Friend
{
    public class UIContentFriend : UIWindow
    {
        private UIList m_FriendList;
        private UILabel m_LabelFriendCount;

        public  UIContentFriend( GameObject root)
        {
            ViewRoot=root;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_FriendList = FindChildComponent<UIList>("MyFriendList");
            m_FriendList.Initialize<MyFriendItem>(8);

            m_LabelFriendCount = FindChildComponent<UILabel>("Label_FriendQuantity");
            UILabel lbFriendCount = FindChildComponent<UILabel>("Label_FriendQuantityTitle");
            lbFriendCount.text = Lang.GetValue(MoudleName.friend, "friendNum");

            SimpleButton addFriendBtn = FindChildComponent<SimpleButton>("SimpleButton_AddFriendByName");
            SimpleButton recommendBtn = FindChildComponent<SimpleButton>("SimpleButton_Recommend");
            addFriendBtn.Label = Lang.GetValue(MoudleName.friend, "btnAddFriend");
            recommendBtn.Label = Lang.GetValue(MoudleName.friend, "btnRecommend");
            AddChildMouseClickEvent("SimpleButton_AddFriendByName",OnClickAdd);
            AddChildMouseClickEvent("SimpleButton_Recommend",OnClickRecommend);

            NotificationManager.Instance.Subscribe(NotificationType.FRIEND_LIST_UPDATE, UpdateListResult);
        }

        private void OnClickAdd(object sender, EventArgs e)
        {
            WindowAddFriendStyle.OpenAddFriendStyle( 
                Lang.GetValue(MoudleName.friend, "addFriendTitle")  
                ,  Lang.GetValue(MoudleName.common, "cancel")
                , Lang.GetValue(MoudleName.friend, "btnAddFriend") 
                , Lang.GetValue(MoudleName.friend, "addFriendTip") 
                , (inputString ) => 
                {
                    // Rejects empty input and input still equal to the placeholder tip passed to
                    // the dialog. Otherwise it invites by name with 0 as the id, unlike
                    // FriendItem, which sends a known roleUUID.
                    if(string.IsNullOrEmpty(inputString) || inputString == Lang.GetValue(MoudleName.friend, "addFriendTip"))
                    {
                        Widget.BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.friend, "addFriendTip2"));
                        return;
                    }
                    Message.Message.FriendCGMessage.CG_INVITE_FRIEND(0,inputString);
                }
            ); 
        }


        private void OnClickRecommend(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_RECOMMEND_FRIEND,null);
        }

        private void UpdateListResult(MessageObject eb)
        {
            // MsgValue must be an object array with the list at index 0 and the maximum as a boxed
            // int at index 1; any other shape makes these casts throw.
            object[] objects=(object[])eb.MsgValue;

            List<FriendInfoData> list = (List<FriendInfoData>)objects[0];
            int maxFriendCount=(int)objects[1];

            // For example, 12 friends with a maximum of 40 shows 12/40.
            m_LabelFriendCount.text = list.Count + "/" +maxFriendCount;
            list.Sort(Sort);
            m_FriendList.SetDataProvider<FriendInfoData>(list, true, true);
        }

        /// <summary>
        /// Friends who can still receive a gift come first, then online before offline; among
        /// offline ones the larger lastLogoutTime wins, then higher level, then lower roleUUID. For
        /// two offline friends with equal gift state and logout times 500 and 300, the 500 one
        /// sorts first. Online pairs skip the logout step and go straight to level.
        /// </summary>
        private int Sort(FriendInfoData left,FriendInfoData right)
        {
            if (left.canGive && !right.canGive)
                return -1;
            if (!left.canGive && right.canGive)
                return 1;
            if (left.isOnline && !right.isOnline)
                return -1;
            if (!left.isOnline && right.isOnline)
                return 1;
            if (!left.isOnline && !right.isOnline)
            {
                if (left.lastLogoutTime > right.lastLogoutTime)
                    return -1;
                if (left.lastLogoutTime < right.lastLogoutTime)
                    return 1;
            }
            if (left.level > right.level)
                return -1;
            if (left.level < right.level)
                return 1;
            if (left.roleUUID < right.roleUUID)
                return -1;
            if (left.roleUUID > right.roleUUID)
                return 1;
            return 0;
        }

        public override void Clear()
        {
            // Resets the count label to a fixed 0/40 rather than a maximum from the server.
            m_LabelFriendCount.text = "0/40";
            m_FriendList.SetDataProvider<FriendInfoData>(new List<FriendInfoData>(), true, true);
        }
    }
    /// <summary>
    /// List item fixed to MyFriend mode in its constructor.
    /// </summary>
    class MyFriendItem : FriendItem
    {
        public MyFriendItem() : base()
        {
            Init(FriendManager.FriendType.MyFriend);
        }
    }
}
