/*
 * Shows incoming friend applications and keeps a home reminder flag in step with them. The panel
 * wraps an existing GameObject and rebinds its list on each APPLY_LIST_UPDATE notification, whose
 * value is the list itself.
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
    public class UIContentApply : UIWindow
    {
        private UIList m_FriendList;

        public  UIContentApply( GameObject root)
        {
            ViewRoot=root;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_FriendList = FindChildComponent<UIList>("ApplyList");
            m_FriendList.Initialize<ApplyFriendItem>(8);
            NotificationManager.Instance.Subscribe(NotificationType.APPLY_LIST_UPDATE, UpdateListResult);
        }

        private void UpdateListResult(MessageObject eb)
        {
            List<FriendInfoData> list = (List<FriendInfoData>)eb.MsgValue;
            m_FriendList.SetDataProvider<FriendInfoData>(list, true, true);
            // A non-empty list turns flag 301 on; a null or empty one turns it off.
            if(list!=null&&list.Count>0)
                RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(301,true);
            else
                RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(301,false);
        }

        public override void Clear()
        {
            m_FriendList.SetDataProvider<FriendInfoData>(new List<FriendInfoData>(), true, true);
        }
    }
    /// <summary>
    /// Its parameterless constructor fixes Apply mode, so the list can build these items by type
    /// alone.
    /// </summary>
    class ApplyFriendItem: FriendItem
    {
        public ApplyFriendItem() : base()
        {
            Init(FriendManager.FriendType.Apply);
        }
    }
}
