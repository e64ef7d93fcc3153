/*
 * Shows friends whose gifted energy can be collected, today's collect count, and a collect-all
 * button. GET_LIST_UPDATE delivers an object array with the list and the count. The handler shows
 * the count, rebinds the list of Get-mode items, and sets home reminder flag 302 from
 * FriendManager.CanGet rather than from the list it received.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;

  

using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;


namespace Assets.Scripts.Game.Moudles.Friend
{
    public class UIContentGet : UIWindow
    {
        private UIList m_FriendList;
        private UILabel m_LabelGetCount;

        public  UIContentGet( GameObject root)
        {
            ViewRoot=root;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            m_FriendList = FindChildComponent<UIList>("GetList");
            m_FriendList.Initialize<GetFriendItem>(8);
            m_LabelGetCount = FindChildComponent<UILabel>("Label_GetValue");
            UILabel getCountTitle = FindChildComponent<UILabel>("Label_GetTitle");

            getCountTitle.text = Lang.GetValue(MoudleName.friend, "todayGetCount");

            SimpleButton getAllBtn = FindChildComponent<SimpleButton>("SimpleButton_GetAll");
            getAllBtn.Label = Lang.GetValue(MoudleName.friend, "btnAllGet");
            AddChildMouseClickEvent("SimpleButton_GetAll",OnClickGet);

            NotificationManager.Instance.Subscribe(NotificationType.GET_LIST_UPDATE, UpdateListResult);
        }

        private void OnClickGet(object sender, EventArgs e) 
        {
            // Collect-all sends 0 and 1, where a single item sends its roleUUID and 0. It skips
            // the daily-count and energy checks that FriendItem.OnGet makes.
            FriendCGMessage.CG_GET_ENERGY(0,1);
        }

        private void UpdateListResult(MessageObject eb)
        {
            
            object[] objects=(object[])eb.MsgValue;

            List<FriendInfoData> list = (List<FriendInfoData>)objects[0];

            // The count is a boxed int at index 1 and is shown as-is.
            int todayGetCount=(int)objects[1];

            m_LabelGetCount.text=todayGetCount.ToString();

            m_FriendList.SetDataProvider<FriendInfoData>(list, true, true);

            RemindFlagManager.Singleton.OnChangeHomeFuncFlagState(302,FriendManager.Singleton.CanGet);
        }

        public override void Clear()
        {
            m_LabelGetCount.text = "0";
            m_FriendList.SetDataProvider<FriendInfoData>(new List<FriendInfoData>(), true, true);
        }
    }
    /// <summary>
    /// List item fixed to Get mode in its constructor.
    /// </summary>
    class GetFriendItem: FriendItem
    {
        public GetFriendItem() : base()
        {
            Init(FriendManager.FriendType.Get);
        }
    }
}
