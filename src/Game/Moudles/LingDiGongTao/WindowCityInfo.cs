/*
 * Territory detail window that keeps four content panels as children and, on each show, turns on
 * at most one of them according to Data. A LingdiInfoData is routed by status: 1 opens hero adding
 * when no hero is selected or patrol setup when one is, and 2 or 3 opens the patrol progress
 * panel; any other Data is treated as a LingdiTemplate and opens the attack panel. The patrol
 * reply notification replaces the stored data and reruns OnShow, so the panel follows the new
 * server state.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class WindowCityInfo : UIWindow
    {
        private UILabel nameLabel;
        private UILabel descLabel;
        private UILabel descTitleLabel;
        private Image bgImage;
        private GameObject descObj;


        private ContentAttackCity contentAttackCity;
        private ContentAddHero contentAddHero;
        private ContentSelectModel contentSelectModel;
        private ContentPatroling contentPatroling;

        LingdiInfoData lingdiInfoData;
        LingdiTemplate lingdiTemplate;

        protected override void OnInitComponents()
        {
            // Both flags are set before base.OnInitComponents, so they are already in place during
            // base initialisation.
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;
            base.OnInitComponents();
            nameLabel = FindChildComponent<UILabel>("Label_Title");
            descLabel= FindChildComponent<UILabel>("Label_Desc");
            descTitleLabel = FindChildComponent<UILabel>("Label_DescTitle");
            bgImage = FindChildComponent<Image>("Image_Bg");
            bgImage.needReset = false;
            descObj=FindChild("Desc");


            contentAttackCity = new ContentAttackCity();
            contentAddHero = new ContentAddHero();
            contentSelectModel = new ContentSelectModel();
            contentPatroling = new ContentPatroling();

            // All four panels are attached once under the window root and only toggled afterwards.
            contentAttackCity.Show(ViewRoot.transform);
            contentAddHero.Show(ViewRoot.transform);
            contentSelectModel.Show(ViewRoot.transform);
            contentPatroling.Show(ViewRoot.transform);

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            // Paired with the UnSubscribe in OnDestroy, so the handler lives as long as the
            // window.
            NotificationManager.Instance.Subscribe(NotificationType.GC_LINGDI_PATROL, GC_LINGDI_PATROL);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            contentAttackCity.Destroy();
            contentAddHero.Destroy();
            contentSelectModel.Destroy();
            contentPatroling.Destroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_LINGDI_PATROL, GC_LINGDI_PATROL);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Without data the panels keep whatever state the previous show left.
            if (Data == null)
            {
                return;
            }

            // Every panel and the description start hidden so only the branch below turns one on;
            // a status other than 1, 2 or 3 leaves all panels hidden while the titles still
            // update.
            contentAttackCity.IsActive = false;
            contentAddHero.IsActive = false;
            contentSelectModel.IsActive = false;
            contentPatroling.IsActive = false;

            descObj.SetActive(false);
            if (Data is LingdiInfoData)
            {
                lingdiInfoData = Data as LingdiInfoData;
                lingdiTemplate = LingDiManager.Singleton.GetLingdiTemplate(lingdiInfoData.tempateId);
               
                switch (lingdiInfoData.status)
                {
                    case 1:
                        if (LingDiManager.Singleton.selectHeroTemplateId == 0)//未选择英雄
                        {
                            contentAddHero.IsActive = true;
                            contentAddHero.SetData(lingdiInfoData, lingdiTemplate);
                            descObj.SetActive(true);
                        }
                        else
                        {
                            contentSelectModel.IsActive = true;
                            contentSelectModel.SetData(lingdiInfoData, lingdiTemplate);
                        }
                        break;
                    case 2:
                    case 3:
                        contentPatroling.IsActive = true;
                        contentPatroling.SetData(lingdiInfoData, lingdiTemplate);
                        break;
                }
            }
            else
            {
                // Data that is neither LingdiInfoData nor LingdiTemplate throws
                // InvalidCastException here.
                lingdiTemplate = (LingdiTemplate)Data;
                contentAttackCity.IsActive = true;
                contentAttackCity.SetData(lingdiTemplate);
                descObj.SetActive(true);
            }
            
            // lingdiTemplate was set by whichever branch ran, so the header always matches the
            // territory just shown.
            nameLabel.text = lingdiTemplate.Name;
            descLabel.text = lingdiTemplate.Desc;
            descTitleLabel.text = Lang.GetValue(MoudleName.lingdi, "cityDesc", lingdiTemplate.Name);
            bgImage.Source = ResourcePath.GetLingDiMap(lingdiTemplate.BackGroundId);
        }


        private void GC_LINGDI_PATROL(MessageObject eb)
        {
            // The payload must be a LingdiInfoData; storing it in the manager means later returns
            // from the hero picker reopen this window with the latest state.
            LingdiInfoData lingdiInfoData = (LingdiInfoData)eb.MsgValue;
            LingDiManager.Singleton.currentLingdiInfoData = lingdiInfoData;
            Data = lingdiInfoData;
            // Calling OnShow directly redraws in place, so a patrol just started moves from the
            // setup panel to the progress panel once the status becomes 2 or 3.
            OnShow();
        }

        private void OnClose(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_LINGDIGONGTAO;
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Panels are hidden along with the window and only destroyed in OnDestroy.
            contentAttackCity.Hide();
            contentAddHero.Hide();
            contentSelectModel.Hide();
            contentPatroling.Hide();
        }
    }
}
