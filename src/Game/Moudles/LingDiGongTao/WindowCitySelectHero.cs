/*
 * Shows the heroes from LingDiManager.CitySelectHeroList as UICityHeroItem rows, reloading the
 * list each time the window opens.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class WindowCitySelectHero:UIWindow
    {
        /// <summary>
        /// 英雄列表展示
        /// </summary>
        private UIList heroList;


        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();
            heroList = FindChildComponent<UIList>("HeroList");
            heroList.Initialize<UICityHeroItem>(5);

            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            heroList.SetDataProvider(LingDiManager.Singleton.CitySelectHeroList);
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Closing reopens the city info window with the current territory data instead of only
            // hiding, so that window redraws for the same territory.
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_CITY_INFO, LingDiManager.Singleton.currentLingdiInfoData);
        }
    }
}
