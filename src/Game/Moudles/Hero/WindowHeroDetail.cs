/*
 * Shows one hero's details: a character panel that is always on, plus one of two content panels,
 * attributes for tab 0 and training for any other tab. The tab comes from Data. The hero comes
 * from HeroDetailManager: an owned hero's data when currentHeroData is set, otherwise only a
 * template looked up by id, with heroData left null. OnShow and OnData both lead to UpdatePanel.
 * OpenUpgradeEnergy falls back to tab 0 when no training function is open or when the hero cannot
 * upgrade.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class WindowHeroDetail : UIWindow
    {
        private UIFuncOpenView funcOpenView;

        private HeroData heroData;
        private HeroTemplate heroTemplate;

        private HeroDetailCharInfo charInfo;
        private HeroDetailAttribute attribute;
        private HeroDetailUpgradeEnergy upgradeEnergy;

        private int selectTab;

        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;

            base.OnInitComponents();

            //角色列表
            charInfo = new HeroDetailCharInfo(FindChild("Content_CharInfo"));
            //属性介绍
            attribute = new HeroDetailAttribute(FindChild("Content_Attribute"));
            //培养
            upgradeEnergy = new HeroDetailUpgradeEnergy(FindChild("Content_UpgradeEnergy"));
            // The training panel is given the same character panel instance that this window
            // drives.
            upgradeEnergy.charInfo = charInfo;

            var button_close = FindChildComponent<IconButton>("IconButton_Close");
            AddMouseClickEvent(button_close.gameObject, OnClickClose);


            funcOpenView = new UIFuncOpenView(this);
            // Watches the unlock state of the HeroTrain and HeroUpgrade functions for this window.
            funcOpenView.StartMoniterFuncOpen(new List<int> { (int)Assets.Scripts.Game.Manager.FuncType.HeroTrain, (int)Assets.Scripts.Game.Manager.FuncType.HeroUpgrade }, false);

            UIModelLocator.Singleton.AddUI("btn_herodetailclose", new UIPointObject(button_close.gameObject, OnClickClose));
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (Data == null)
                return;

            UpdatePanel();
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data == null)
                return;

            // Data set while the window is hidden is drawn later by OnShow, so only an active
            // window redraws here.
            if (IsActive)
            {
                UpdatePanel();
            }
        }

        private void UpdatePanel()
        {
            // Data must hold the tab index as a boxed int; any other type makes this cast throw.
            selectTab = (int)Data;

            if (HeroDetailManager.Singleton.currentHeroData != null)
            {
                heroData = HeroDetailManager.Singleton.currentHeroData;
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            }
            else
            {
                heroData = null;
                // With no hero data, the panels receive heroData as null and a template found by
                // id alone.
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(HeroDetailManager.Singleton.curretnTemplateID);
            }

            OnShowContent(selectTab);
        }

        private void OnShowContent(int index)
        {
            charInfo.IsActive = true;
            charInfo.SetData(heroData, heroTemplate);
            if (index == 0)//属性
            {
                attribute.IsActive = true;
                upgradeEnergy.IsActive = false;

                // Only the attribute tab records its index in the manager here.
                HeroDetailManager.Singleton.currentMenuId = index;
               
                // OpenUpgradeEnergy is passed as a callback, so the attribute panel switches to
                // other tabs through this window's function checks.
                attribute.SetData(heroData, heroTemplate, OpenUpgradeEnergy);
            }
            else
            {
                OpenUpgradeEnergy(index);
            }
        }

        private void OpenUpgradeEnergy(int index)
        {
            // CheckFun is true when any one of five functions is open.
            if (CheckFun())
            {
                attribute.IsActive = false;
                upgradeEnergy.IsActive = true;

                upgradeEnergy.selectIndex = index;
                upgradeEnergy.SetData(heroData, heroTemplate);

                // OnShowContent(0) never calls back into this method, so this fallback cannot
                // loop.
                if(!HeroManager.Singleton.IsCanUpgrade(heroData,0))//满级就跳转到第一个面板
                {
                    BubbleManager.Instance.ShowBubble(FuncOpenManager.DEFAULT_TIP);
                    OnShowContent(0);
                }
            }
            else
            {
                // With none of the functions open, the attribute panel stays and only a tip bubble
                // is shown.
                attribute.IsActive = true;
                upgradeEnergy.IsActive = false;
                BubbleManager.Instance.ShowBubble(FuncOpenManager.DEFAULT_TIP);
            }
        }

        private bool CheckFun()
        {
            return FuncOpenManager.Instance.IsFuncOpen(FuncType.HeroUpgrade) || FuncOpenManager.Instance.IsFuncOpen(FuncType.CharacterThrough)
                || FuncOpenManager.Instance.IsFuncOpen(FuncType.HeroTrain) || FuncOpenManager.Instance.IsFuncOpen(FuncType.HeroFate)
                || FuncOpenManager.Instance.IsFuncOpen(FuncType.HeroAwake);
        }

        void OnClickClose(object sender, System.EventArgs e)
        {
            // Closing happens inside the CheckOutFate callback, so the window only closes when
            // that callback is invoked.
            HeroDetailManager.Singleton.CheckOutFate(() => {
                HeroDetailManager.Singleton.CloseHeroDetail();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            attribute.Destroy();
            charInfo.Destroy();
            upgradeEnergy.Destroy();
        }

        protected override void OnHide()
        {
            base.OnHide();
            attribute.Hide();
            charInfo.Hide();
        }
    }
}
