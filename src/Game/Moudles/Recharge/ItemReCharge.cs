/*
 * Renders one recharge product as a list row and handles its purchase. OnData copies the bound
 * ChargeInfoData into sprites, labels and the button's enabled look. onBuy checks the remote
 * version flags and the selected server, then picks a path by state and SDK type. State 4 sends a
 * month card reward pick and waits for GC_PICK_MONTHCARD_REWARD. The SDK types in the long
 * condition request an order id from the server and finish in UpdateOrderId, which passes it to
 * the platform's PayRequest. One other SDK type calls PayRequest at once.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Login;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.monthcard;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Image = Assets.Scripts.Game.Widget.Image;

namespace Assets.Scripts.Game.Moudles.Recharge
{
    /// <summary>
    /// Each row subscribes to order id notifications on its own, so every row receives every reply
    /// and filters it by product id.
    /// </summary>
    public class ItemReCharge : ListItem
    {
        private UISprite bgSprite;
        private UISprite fristIconSprite;
        private Image imageIcon;
        private UILabel moneyLabel;
        private UISprite goldSprite;
        private UILabel priceContentLabel;
        private UILabel labelDesc;
        /// <summary>
        /// Set in OnData. onBuy and UpdateOrderId return early while it is null.
        /// </summary>
        private ChargeInfoData viewData;
        /// <summary>
        /// Component on the row's root that drives its enabled or grey look. OnData resets it and
        /// sets IsEnabled from state.
        /// </summary>
        private BtnColorGrayControl colorGrayControl;

        public ItemReCharge() : base()
        {
            // OnInitComponents finds children by name, so the names used there must match the
            // children of this prefab.
            Load("Recharge/UIReChargeItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            bgSprite = FindChildComponent<UISprite>("Sprite_Bg");
            fristIconSprite = FindChildComponent<UISprite>("FristIconSprite");
            imageIcon = FindChildComponent<Image>("Image_Icon");
            moneyLabel = FindChildComponent<UILabel>("money_Label");
            goldSprite = FindChildComponent<UISprite>("goldSprite");
            // Cleared here, and nothing below assigns it again.
            goldSprite.spriteName = string.Empty;
            priceContentLabel = FindChildComponent<UILabel>("PriceContentLabel");
            labelDesc = FindChildComponent<UILabel>("Label_Desc");
            colorGrayControl = ViewRoot.GetComponent<BtnColorGrayControl>();


            // This subscription lasts for the row's whole life and is removed in OnDestroy. The
            // month card subscription is instead added on each click in onBuy.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ORDER_ID, UpdateOrderId);
            UIView.AddMouseClickEvent(ViewRoot.gameObject, onBuy);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ORDER_ID, UpdateOrderId);
            // Also removes the month card handler, in case the row is destroyed after a click but
            // before the reply arrives.
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PICK_MONTHCARD_REWARD,
                GC_PICK_MONTHCARD_REWARD);
        }

        private void onBuy(object sender, EventArgs e)
        {
            if (viewData == null)
            {
                return;
            }
            // Both flags are false when RemoteVersion is null. Quick login without quick pay
            // blocks buying: with IsQuickLogin true and IsQuickPay false, the disablePay tip is
            // shown.
            bool canQuitPay = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.IsQuickPay;
            bool canQuitLogin = AppManager.Instance.RemoteVersion != null && AppManager.Instance.RemoteVersion.AppVersion.IsQuickLogin;
            if (canQuitLogin && !canQuitPay)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.rechargeVip, "disablePay"),null, CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            Server curServer = LoginController.Instance.SelectServer;
            // A selected server whose recharge field is the string "0" blocks payment. With no
            // selected server the check passes.
            if (null != curServer && curServer.recharge == "0")
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.rechargeVip, "disable"),null,CSS.Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            // State 4 takes the month card path before any SDK check, so it runs for every SDK
            // type.
            if (viewData.state == 4)
            {
                // Subscribed before sending so the reply is caught. The handler unsubscribes
                // itself after one reply. With empty extraInfo it subscribes but sends nothing.
                NotificationManager.Instance.Subscribe(NotificationType.GC_PICK_MONTHCARD_REWARD, GC_PICK_MONTHCARD_REWARD);
                if (!string.IsNullOrEmpty(viewData.extraInfo))
                {
                    Dictionary<string, object> dic = Json.Deserialize(viewData.extraInfo) as Dictionary<string, object>;
                    // The card id is read from key "k" of the extraInfo JSON, defaults to 0 and is
                    // cast to byte. For example, {"k":3} sends card 3.
                    int monthCardId = dic.ContainsKey("k") ? Convert.ToInt32(dic["k"]) : 0;
                    MonthcardCGMessage.CG_PICK_MONTHCARD_REWARD((byte)monthCardId);
                }
            }
            else if (PlatformConfig.SdkType == PlatformConfig.SDKs.qq || PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi || PlatformConfig.SdkType == PlatformConfig.SDKs.caldador || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortw || PlatformConfig.SdkType == PlatformConfig.SDKs.kxsgtw || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwios || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdkr1 || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdkr2 || PlatformConfig.SdkType == PlatformConfig.SDKs.naver || PlatformConfig.SdkType == PlatformConfig.SDKs.tstore || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjden || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdenmix || PlatformConfig.SdkType == PlatformConfig.SDKs.zenvovex || PlatformConfig.SdkType == PlatformConfig.SDKs.uc || PlatformConfig.SdkType == PlatformConfig.SDKs.huawei || PlatformConfig.SdkType == PlatformConfig.SDKs.vivo || (Application.platform == RuntimePlatform.IPhonePlayer && PlatformConfig.SdkType == PlatformConfig.SDKs.evmerio))
            {
                // Shows the waiting indicator with 5 before the server round trip. UpdateOrderId
                // calls it again when the order id arrives.
                SceneManager.Instance.ShowWaiting(5);

                // The product id is wrapped as JSON under productID for the extra field. It is
                // also sent as the token that UpdateOrderId compares.
                Dictionary<string, string> dir = new Dictionary<string, string>();
                dir.Add("productID", viewData.productId);
                string str = Json.Serialize(dir);
                CharacterData data = PlayerModelLocator.Singleton.character;
                // The role id is an empty string when no character is loaded.
                string summonedRoleID = data != null ? PlayerModelLocator.Singleton.character.roleUUID.ToString() : string.Empty;
                // SDK types in this inner list send the fixed value 20. All other types send their
                // own enum value cast to int.
                if (PlatformConfig.SdkType == PlatformConfig.SDKs.evmerio || PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi
					|| PlatformConfig.SdkType == PlatformConfig.SDKs.caldador || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortw || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwMycard || PlatformConfig.SdkType == PlatformConfig.SDKs.qq
                    || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjden || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdenmix || PlatformConfig.SdkType == PlatformConfig.SDKs.zenvovex)
                {
                    ChargeCGMessage.CG_REQUEST_ORDER_ID(20, summonedRoleID, viewData.productId, str, viewData.productId);
                }
                else
                {
                    ChargeCGMessage.CG_REQUEST_ORDER_ID((int)PlatformConfig.SdkType, summonedRoleID, viewData.productId, str, viewData.productId);
                }
            }
            else if (PlatformConfig.SdkType == PlatformConfig.SDKs.anysdk)
            {
                SceneManager.Instance.ShowWaiting(5);
                // This SDK type skips the server order id and pays at once, with an empty order id
                // and empty extra info.
                PlatformManager.Instance.CurPlatform.PayRequest(viewData.gold.ToString(), viewData.platformMoney.ToString(), viewData.productId, string.Empty, string.Empty);
            }
            else
            {
                // Any SDK type not matched above only gets a tip and no payment.
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.rechargeVip, "deviceTip"),null, CSS.Styles.STYLE_GREEN_TIP_Label);
            }
        }

        /// <summary>
        /// Handles the server's order reply. MsgValue is an object array holding the order id,
        /// token and extra info strings, in that order.
        /// </summary>
        private void UpdateOrderId(MessageObject eb)
        {
            SceneManager.Instance.ShowWaiting(5);
            object[] values = (object[])eb.MsgValue;
            string orderId = (string)values[0];
            string token = (string)values[1];
            string extraInfo = (string)values[2];

            if (viewData == null)
            {
                return;
            }

            // Every row receives this notification, so only the row whose productId equals the
            // token goes on. A reply whose token is another row's product id is ignored here.
            if (token != viewData.productId)
            {
                return;
            }

            Debug.Log("orderId:" + values[0] + "  token:" + token + "  extraInfo:" + extraInfo);
            // This list must stay in step with the order-request branch in onBuy. A platform that
            // requests an order there but is missing here never gets PayRequest called.
            // caldadortwMycard is in onBuy's inner list but not in its outer one, so it never
            // reaches the order request.
            if (PlatformConfig.SdkType == PlatformConfig.SDKs.qq || PlatformConfig.SdkType == PlatformConfig.SDKs.xiaomi || PlatformConfig.SdkType == PlatformConfig.SDKs.caldador || PlatformConfig.SdkType == PlatformConfig.SDKs.kxsgtw || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortw || PlatformConfig.SdkType == PlatformConfig.SDKs.caldadortwios || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdkr1 || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdkr2 || PlatformConfig.SdkType == PlatformConfig.SDKs.naver || PlatformConfig.SdkType == PlatformConfig.SDKs.tstore || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjden || PlatformConfig.SdkType == PlatformConfig.SDKs.zgjdenmix || PlatformConfig.SdkType == PlatformConfig.SDKs.zenvovex || PlatformConfig.SdkType == PlatformConfig.SDKs.uc || PlatformConfig.SdkType == PlatformConfig.SDKs.huawei || PlatformConfig.SdkType == PlatformConfig.SDKs.vivo || (Application.platform == RuntimePlatform.IPhonePlayer && PlatformConfig.SdkType == PlatformConfig.SDKs.evmerio))
            {

                SceneManager.Instance.ShowWaiting(5);
                // Non-empty extraInfo from the server gets title and desc keys added and is
                // serialized again. Dictionary.Add throws if the server JSON already holds either
                // key.
                if (!string.IsNullOrEmpty(extraInfo))
                {
                    Dictionary<string, object> dir = Json.Deserialize(extraInfo) as Dictionary<string, object>;
                    if (dir != null)
                    {
                        dir.Add("title", viewData.title);
                        dir.Add("desc", viewData.content);

                    }
                    extraInfo = Json.Serialize(dir);
                }
                else if (PlatformConfig.SdkType == PlatformConfig.SDKs.huawei)
                {
                    Dictionary<string, string> dir = new Dictionary<string, string>();
                    dir.Add("title", viewData.title);
                    dir.Add("desc", viewData.content);
                    string str = Json.Serialize(dir);
                    extraInfo = str;
                }
				
                PlatformManager.Instance.CurPlatform.PayRequest(viewData.gold.ToString(), viewData.platformMoney.ToString(), viewData.productId, orderId, extraInfo);
            }
        }
        /// <summary>
        /// Runs on a month card pick reply. MsgValue is the byte card id, which is used to fetch
        /// the card's template.
        /// </summary>
        private void GC_PICK_MONTHCARD_REWARD(MessageObject eb)
        {
            //月卡奖励领取
            byte id = (byte)eb.MsgValue;
            // Only an active row shows the prize and greys itself out. The unsubscribe below runs
            // either way.
            if (IsActive)
            {
                MonthCardTemplate tplt = MonthCardManager.Singleton.GetMonthCardTemplate(id);
                List<RewardInfo> rewardList = new List<RewardInfo>();
                RewardInfo r = new RewardInfo();
                // Builds a single reward of type 99 and id 1 with the template's daily count. For
                // example, a DailyPickMoneyCount of 100 shows 100 of that reward.
                r.RewardType = 99;
                r.Id = 1;
                r.Count = tplt.DailyPickMoneyCount;
                rewardList.Add(r);
                WindowPrizeTip.OpenPrizeTip(rewardList, string.Empty);
                // Sets state to 0 on the shared data object. If OnData runs again with this same
                // object, the row is drawn disabled.
                viewData.state = 0;
                colorGrayControl.IsEnabled = false;
            }
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PICK_MONTHCARD_REWARD, GC_PICK_MONTHCARD_REWARD);
        }

        protected override void OnData()
        {
            base.OnData();
            viewData = (ChargeInfoData)Data;
            if (viewData == null)
            {
                return;
            }
            // Only state 2 shows fristIconSprite.
            if (viewData.state == 2)
            {
                fristIconSprite.enabled = true;
            }
            else
            {
                fristIconSprite.enabled = false;
            }

            // States 0, 1 and 4 get the bg_gold background and one description colour. Every other
            // state gets bg_list_panel and another colour. Reset runs in both branches before
            // IsEnabled is set below.
            if (viewData.state == 0 || viewData.state == 1 || viewData.state == 4)
            {
                labelDesc.color = new Color(0.8509804f, 0.1019608f, 0f);
                colorGrayControl.Reset();
                bgSprite.spriteName = "bg_gold";
            }
            else
            {
                labelDesc.color = new Color(0.5647059f, 0.3333333f, 0f);
                colorGrayControl.Reset();
                bgSprite.spriteName = "bg_list_panel";
            }
            // Only state 0 is disabled. For example, state 2 shows fristIconSprite and the
            // bg_list_panel background and stays clickable.
            if (viewData.state == 0)
            {
                colorGrayControl.IsEnabled = false;
            }
            else
            {
                colorGrayControl.IsEnabled = true;
            }

            moneyLabel.text = viewData.title.ToString();
            imageIcon.Source = ResourcePath.GetReChargeImage(viewData.icon.ToString());
            // Formats platformMoney into the localized yuan price string.
            priceContentLabel.text = string.Format(Lang.GetValue(MoudleName.rechargeVip, "yuan") , viewData.platformMoney);
            labelDesc.text = viewData.content;
        }
    }
}
