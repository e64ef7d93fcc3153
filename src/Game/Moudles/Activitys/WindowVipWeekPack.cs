/*
 * Runs the weekly VIP pack tab inside WindowVipGiftPack, on a root object that window passes in.
 * The first show hides the tab and requests week info. The info reply reactivates it, starts the
 * countdown to WeekResetTime and fills the level list with 0 up to the maximum VIP level. Choosing
 * a level loads that level's pack template into the price, reward and buy controls. Buying must
 * pass a level check, a gold check and a confirmation before the request is sent, and the buy
 * reply marks the pack bought.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.vipPackage;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;



namespace Assets.Scripts.Game.Moudles.Activitys
{
    public class WindowVipWeekPack : UIWindow
    {
        private UILabel slogonLbl;

        private UILabel titleLbl;

        private UILabel primPriceLbl;

        private UILabel curPriceLbl;

        private UILabel conditionLbl;

        private TimeOutItem timeOutItem;

        private UIList vipList;

        private DropInfosDisplay prizeDisplayer;

        private GameObject boughtObj;

        private GameObject buyObj;


        /// <summary>
        /// Template for the selected level, set by OnVipSelChanged and read by OnBuy and by the buy
        /// reply.
        /// </summary>
        private VipWeekPackageTemplate curWeekPackageTemp;

        /// <summary>
        /// False until the first OnShow, which sends the initial week info request.
        /// </summary>
        private bool isInit;

        public WindowVipWeekPack(UnityEngine.GameObject root)
        {
            // The root comes from the caller rather than from Load, so this view has no prefab of
            // its own.
            this.ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.vipList = this.FindChildComponent<UIList>("VipList");
            this.vipList.Initialize<UIVipBtnItem>(7);
            // Selection changes are what fill the details panel; nothing shows pack details before
            // the first selection.
            this.vipList.onChange += this.OnVipSelChanged;

            this.slogonLbl = this.FindChildComponent<UILabel>("Label_Tip");
            this.titleLbl = this.FindChildComponent<UILabel>("Title");

            this.primPriceLbl = this.FindChildComponent<UILabel>("PrimPriceLbl");
            this.curPriceLbl = this.FindChildComponent<UILabel>("CurPriceLbl");
            this.conditionLbl = this.FindChildComponent<UILabel>("BuyConditionLbl");

            UILabel timeTipLbl = this.FindChildComponent<UILabel>("TimeoutLbl");
            this.timeOutItem = new TimeOutItem(timeTipLbl, false);
            this.timeOutItem.SetTimeStyle(TimeOutItem.TimeStyle.Detail);
            this.prizeDisplayer = new DropInfosDisplay(this.FindChild("Prizes"), false, true, RewardStyle.Normal, 103);

            this.buyObj = this.FindChild("SimpleButton_Buy");
            this.boughtObj = this.FindChild("Bought");


            UILabel preLbl = this.FindChildComponent<UILabel>("Label_PrimTitle");
            UILabel currentLbl = this.FindChildComponent<UILabel>("Label_CurTitle");
            preLbl.text = Lang.GetValue(MoudleName.shop, "prePrice") + ":";
            currentLbl.text = Lang.GetValue(MoudleName.shop, "nowPrice") + ":";

            SimpleButton button = this.FindChildComponent<SimpleButton>("SimpleButton_Buy");
            button.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            UIView.AddMouseClickEvent(this.buyObj, this.OnBuy);
            this.AddChildMouseClickEvent("Pre", this.OnPre);
            this.AddChildMouseClickEvent("Next", this.OnNext);

            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_VIP_PACKAGE, this.OnBuyVipPackageHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_VIP_WEEK_INFO, this.OnGcVipWeekHandler);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_VIP_PACKAGE, this.OnBuyVipPackageHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_VIP_WEEK_INFO, this.OnGcVipWeekHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // After init, a passed WeekResetTime hides the view until fresh info arrives.
            // Otherwise the countdown restarts from the time left; for example, a reset at 20:00
            // viewed at 18:30 counts down 1h30m.
            if (this.isInit)
            {
                bool flag1 = DateTime.Now >= VippackageModelLocator.Instance.WeekResetTime;
                if (flag1)
                {
                    this.IsActive = false;
                    VippackageCGMessage.CG_REQ_VIP_WEEK_INFO();
                }
                else
                {
                    this.timeOutItem.StartTimeOut(VippackageModelLocator.Instance.WeekResetTime - DateTime.Now);
                }
            }
            else
            {
                this.isInit = true;
                this.IsActive = false;
                VippackageCGMessage.CG_REQ_VIP_WEEK_INFO();
            }
        }

        private void OnGcVipWeekHandler(MessageObject eb)
        {
            // Reactivates the view that was hidden while the request was pending.
            this.IsActive = true;
            this.timeOutItem.StartTimeOut(VippackageModelLocator.Instance.WeekResetTime - DateTime.Now);

            int maxViplv = VipPackageManager.Instance.GetMaxVipLevel();
            List<int> datas = new List<int>();
            // Adds one entry per level from 0 to the maximum inclusive, so a maximum of 10 gives
            // 11 entries. UIVipBtnItem shows each int as its label.
            for (int i = 0; i <= maxViplv; i++)
            {
                datas.Add(i);
            }
            this.vipList.SetDataProvider(datas);
        }

        private void OnBuyVipPackageHandler(MessageObject eb)
        {
            int id = (int)eb.MsgValue;
            // A reply for any other pack Id is ignored, so a reply only takes effect while its
            // level is selected.
            if (id == this.curWeekPackageTemp.Id)
            {
                this.boughtObj.SetActive(true);
                this.buyObj.SetActive(false);
                this.slogonLbl.text = this.curWeekPackageTemp.AfterAnnnouce;
                WindowPrizeTip.OpenPrizeTip(this.curWeekPackageTemp.RewardId, string.Empty);
            }
        }

        private void OnBuy(object sender, System.EventArgs e)
        {
            int viplv = PlayerModelLocator.Singleton.GetProperty(409+9);
            int targetViplv = this.curWeekPackageTemp.Id;
            // The pack Id serves as the required level. A lower viplv gets an alert offering
            // recharge instead of a purchase.
            if (viplv < targetViplv)
            {
                // The alert text receives the pack Id, and confirming opens the recharge window.
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.activity, "vipPackTip2", this.curWeekPackageTemp.Id), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
                {
                    if (isOk)
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                    }
                });
                return;
            }

            int currentGold = PlayerModelLocator.Singleton.TotalGold;
            // TotalGold below the pack's current price also ends in a recharge offer.
            if (currentGold < this.curWeekPackageTemp.CurPrice)
            {
                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.activity, "vipPackTip3"), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
                {
                    if (isOk)
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
                    }
                });
                return;
            }

            // Only a confirmed alert sends the buy request, and the result arrives through
            // OnBuyVipPackageHandler.
            TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.activity, "vipPackTip4", this.curWeekPackageTemp.CurPrice, this.curWeekPackageTemp.Id), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
            {
                if (isOk)
                {
                    VippackageCGMessage.CG_BUY_VIP_PACKAGE(this.curWeekPackageTemp.Id);
                }
            }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"));
        }



        private void OnVipSelChanged()
        {
            // The selected index serves as the VIP level. This matches because the list data is 0
            // up to the maximum in order.
            int selVipLvl = this.vipList.SelectedIndex;
            // isCanBuy is true when this level is already in BuyedWeekVipLvls. In that case the
            // bought marker and AfterAnnnouce show instead of the buy button.
            bool isCanBuy = VippackageModelLocator.Instance.BuyedWeekVipLvls.Contains(selVipLvl);
            this.curWeekPackageTemp = VipPackageManager.Instance.GetVipWeekPackageTempalte(selVipLvl);
            this.prizeDisplayer.Data = this.curWeekPackageTemp.RewardId;
            this.conditionLbl.text = Lang.GetValue(MoudleName.activity, "vipPackTip5", selVipLvl);
            this.primPriceLbl.text = this.curWeekPackageTemp.PrimPrice.ToString();
            this.curPriceLbl.text = this.curWeekPackageTemp.CurPrice.ToString();

            this.titleLbl.text = Lang.GetValue(MoudleName.activity, "vipPackName3", selVipLvl);

            this.slogonLbl.text = isCanBuy ? this.curWeekPackageTemp.AfterAnnnouce : this.curWeekPackageTemp.BeforeAnnounce;
            this.boughtObj.SetActive(isCanBuy);
            this.buyObj.SetActive(!isCanBuy);
        }

        private void OnPre(object sender, EventArgs e)
        {
            // Pre and Next scroll the level list by the same distance of 300 in opposite
            // directions.
            this.vipList.MoveDistance = -300;
        }

        private void OnNext(object sender, EventArgs e)
        {
            this.vipList.MoveDistance = 300;
        }
    }
}
