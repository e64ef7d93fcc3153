/*
 * Shows the blacklist as Black-mode items that each offer an unblock button. The panel wraps an
 * existing GameObject and replaces its list on every BLACK_LIST_UPDATE notification; Clear binds
 * an empty list.
 */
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


namespace Assets.Scripts.Game.Moudles.Friend
{
    public class UIContentBlack : UIWindow
    {
        private UIList m_FriendList;

        public  UIContentBlack( GameObject root)
        {
            ViewRoot=root;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_FriendList = FindChildComponent<UIList>("BlackList");
            m_FriendList.Initialize<BlackFriendItem>(8);
            NotificationManager.Instance.Subscribe(NotificationType.BLACK_LIST_UPDATE, UpdateListResult);
        }

        private void UpdateListResult(MessageObject eb)
        {
            List<FriendInfoData> list = (List<FriendInfoData>)eb.MsgValue;
            m_FriendList.SetDataProvider<FriendInfoData>(list, true, true);
        }

        public override void Clear()
        {
            m_FriendList.SetDataProvider<FriendInfoData>(new List<FriendInfoData>(), true, true);
        }
    }
    /// <summary>
    /// Fixes the Black list type in its constructor so UIList.Initialize can build items by type
    /// alone.
    /// </summary>
    class BlackFriendItem : FriendItem
    {
        public BlackFriendItem() : base()
        {
            Init(FriendManager.FriendType.Black);
        }
    }
}
