/*
 * Lets the player choose heroes to sell from a list and sell them, with the selected count and
 * total price shown. The selection state lives in HeroSaleManager. OnShow clears it, loads its
 * sale list and hooks its refresh callbacks to this window, and the star picker changes it by
 * rank. OnSale sends the sale. The GC_HERO_SELL_RESULT reply clears the selection, reloads the
 * list and prices, and plays a reward sound.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowSaleHero : UIWindow
    {
        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();
            heroList = FindChildComponent<UIList>("HeroList");
            heroList.Initialize<UISaleHeroItem>(5);
            selectCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SelectCount");
            getMoneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_GetMoney");
            starSelectBtn = FindChildComponent<SimpleButton>("SimpleButton_Select");
            saleBtn = FindChildComponent<SimpleButton>("SimpleButton_Sale");
            selectCountLabel.Title = Lang.GetValue(MoudleName.sale, "selectCount");
            getMoneyLabel.Title = Lang.GetValue(MoudleName.sale, "saleGetMoney");
            saleBtn.Label = Lang.GetValue(MoudleName.sale, "btnSale");
            starSelectBtn.Label = Lang.GetValue(MoudleName.heroWindow, "qualitySelect");
            AddMouseClickEvent(starSelectBtn.gameObject, OnSelect);
            AddMouseClickEvent(saleBtn.gameObject, OnSale);
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // Subscribed once at init and removed in OnDestroy, so the handler runs on every sell
            // reply while the window exists, whether it is shown or not.
            NotificationManager.Instance.Subscribe("GC_HERO_SELL_RESULT", GC_HERO_SELL_RESULT);
        }

        private void GC_HERO_SELL_RESULT(MessageObject eb)
        {
            // The selection is cleared before the list is rebuilt from GetSaleList, so no earlier
            // choice carries into the refreshed rows or the totals.
            HeroSaleManager.Singleton.Clear();
            heroList.SetDataProvider(HeroSaleManager.Singleton.GetSaleList, true);
            UpdatePrice();
            AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnReward);

        }

        private UIList heroList;
        private SimpleLabel selectCountLabel;
        private SimpleLabel getMoneyLabel;
        private SimpleButton starSelectBtn;
        private SimpleButton saleBtn;

        protected override void OnShow()
        {
            base.OnShow();

            HeroSaleManager.Singleton.Clear();

            
            heroList.SetDataProvider(HeroSaleManager.Singleton.GetSaleList, true);

            // These hooks are assigned, not added, so each show replaces any earlier handlers.
            HeroSaleManager.Singleton.OnRefreshItem = UpdateSelectItem;
            HeroSaleManager.Singleton.OnRefreshPrice = UpdatePrice;

            UpdatePrice();
        }
        
        void UpdateSelectItem()
        {
            // By index: UpdateItemData stores the row's data back into DataProvider, which a foreach would not allow.
            for (int index = 0; index < heroList.DataProvider.Count; index++)
            {
                heroList.UpdateItemData(index, heroList.DataProvider[index]);
            }
        }

        void UpdatePrice()
        {
            selectCountLabel.Content = HeroSaleManager.Singleton.TotalSelectCount.ToString();
            getMoneyLabel.Content = HeroSaleManager.Singleton.TotalPrice.ToString();
        }

        void OnSelect(object sender, System.EventArgs e)
        {
            // The picker reports a star rank and whether it was selected or cleared, and the
            // manager applies that to every matching hero.
            WindowSelectSaleStar.Select(new System.Action<int, bool>((int star, bool isSelect) => {
                HeroSaleManager.Singleton.OnSelectSaleHero(star, isSelect);
            }), WindowSelectSaleStar.SALE_HERO);
        }

        void OnSale(object sender, System.EventArgs e)
        {
            // The result arrives through GC_HERO_SELL_RESULT, which refreshes this window.
            HeroSaleManager.Singleton.SaleHero();
        }

        void OnClose(object sender, System.EventArgs e)
        {
            heroList.ClearAllItem();
            // Closing switches the current window back to the hero window instead of calling Hide.
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_HERO;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Pairs with the Subscribe in OnInitComponents, so the handler does not outlive the
            // window.
            NotificationManager.Instance.UnSubscribe("GC_HERO_SELL_RESULT", GC_HERO_SELL_RESULT);
        }
    }
}
