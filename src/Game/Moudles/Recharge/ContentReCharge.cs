/*
 * Shows the recharge tab. On initialisation it finds its list, its view button and the optional
 * card-payment block, subscribes to the charge-list and iOS charge-check notifications, and then
 * asks the server for the charge list with a channel code. When the charge-list reply arrives,
 * RefreshState hands the list to the UIList, which renders each entry with ItemReCharge. OnDestroy
 * clears the list and drops both subscriptions. The view button does not switch tabs itself; it
 * reports index 0 through OnChange, while the card button opens the platform payment interface.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;


namespace Assets.Scripts.Game.Moudles.Recharge
{
    class ContentReCharge : UIWindow
    {
        UIList itemList;
        /// <summary>
        /// Raised with a tab index by the view button, which sends 0, so the subscriber does the
        /// switching. While it is null, clicks on that button do nothing.
        /// </summary>
        public Action<int> OnChange;

        public ContentReCharge(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            
            itemList = FindChildComponent<UIList>("ItemList");
            // The list must be initialised here before RefreshState can give it data.
            itemList.Initialize<ItemReCharge>(10);

            SimpleButton viewBtn = FindChildComponent<SimpleButton>("SimpleButton_View");
            viewBtn.Label = Lang.GetValue(MoudleName.rechargeVip, "btnCheck");
            AddChildMouseClickEvent("SimpleButton_View", OnView);

            GameObject obj = FindChild("MyCard");
            if (obj != null)
            {
                // The card-payment block is shown only on the caldadortwMycard channel and hidden
                // on every other one. If the object is absent, nothing is done.
                if (PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwMycard)
                {
                    obj.SetActive(true);
                    UILabel tip = FindChildComponent<UILabel>("MyCardTip");
                    tip.text = Lang.GetValue(MoudleName.rechargeVip, "btnRechargeTip");
                    
                    SimpleButton btn = FindChildComponent<SimpleButton>("SimpleButton_MyCard");
                    btn.Label = Lang.GetValue(MoudleName.rechargeVip, "btnRechargeBtn");
                    AddChildMouseClickEvent("SimpleButton_MyCard", OnMyCard);
                }
                else
                {
                    obj.SetActive(false);
                }
            }

            // The subscription is made before the request below is sent, so the handler is in
            // place when the reply comes.
            NotificationManager.Instance.Subscribe(NotificationType.GC_NEW_CHARGE_LIST, RefreshState);
            // 发送请求
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.evmerio 
                || PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi
                || PlatformConfig.SdkType == PlatformConfig.SDKs.caldador
                || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortw
                || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwMycard
                || PlatformConfig.SdkType == PlatformConfig.SDKs.qq
                || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjden
                || PlatformConfig.SdkType == PlatformConfig.SDKs.zenvovex
                || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdenmix
                )
            {
                // Every channel tested above sends the fixed code 20. Any other channel sends its
                // own SdkType value cast to int.
                ChargeCGMessage.CG_NEW_REQUEST_CHARGE_LIST(20);
            }
            else
            {
                ChargeCGMessage.CG_NEW_REQUEST_CHARGE_LIST((int)PlatformConfig.SdkType);
            }

            NotificationManager.Instance.Subscribe(NotificationType.GC_IOS_CHARGE_CHECK, UpdateIosChargeCheck);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing the items and removing both handlers keeps later notifications from
            // reaching this destroyed window.
            itemList.Clear();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_NEW_CHARGE_LIST, RefreshState);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_IOS_CHARGE_CHECK, UpdateIosChargeCheck);
        }

        void OnView(object sender, EventArgs e)
        {
            if (OnChange != null)
                OnChange(0);
        }

        void OnMyCard(object sender, EventArgs e)
        {
            Server server = LoginController.Instance.SelectServer;
            // A server whose recharge field is the string "0" gets a bubble tip, and the handler
            // returns before the SDK is reached. When no server is selected, this check is
            // skipped.
            if (server != null && server.recharge == "0")
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.rechargeVip, "disable"));
                return;
            }

             //接入计金豆sdk之后，mycard按钮跳转SDK商城
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwMycard)
            {               
                PlatformManager.Instance.CurPlatform.PayInterface();
            }
        }

        private void RefreshState(MessageObject eb)
        {
            // The payload is an object array whose second element holds the charge list; element 0
            // is not read. A payload of any other shape throws a cast or index exception here.
            object[] data = (object[])eb.MsgValue;
            List<ChargeInfoData> list = (List<ChargeInfoData>)data[1];
            itemList.SetDataProvider<ChargeInfoData>(list);
        }

        void UpdateIosChargeCheck(MessageObject eb)
        {
            // Hides the waiting indicator, then unpacks the message, pass flag, product id and
            // transaction id in that order and only logs them. No UI state changes here.
            SceneManager.Instance.HideWaiting();
            object[] data = (object[])eb.MsgValue;
            string checkMsg = (string)data[0];
            bool pass = (bool)data[1];
            string productId = (string)data[2];
            string transcationId = (string)data[3];

            Debug.Log("checkMsg:" + checkMsg + " pass:" + pass + " productId:" + productId + " transcationId:" + transcationId);
        }
    }
}
