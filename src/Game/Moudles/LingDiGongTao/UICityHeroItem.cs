/*
 * Draws one hero row in the city hero picker: portrait through the base item, fragment count
 * against the compose requirement, and a patrol badge. Heroes already patrolling get a disabled
 * select button and a bubble if picked anyway. Picking a free hero stores its template id in
 * LingDiManager and reopens the city info window, which then shows the patrol setup.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Hero;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class UICityHeroItem:UIHeroBaseItem
    {

        private UILabel nameLabel;

        private HeroData heroData;
        private HeroTemplate heroTemplate;
        private SimpleButton selectBtn;
        private SimpleLabel chipCountLabel;
        private UISprite patrolSprite;

        private bool isPatroling;

        public UICityHeroItem()
        {
            Load("LingDiGongTao/UICityHeroItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
           
            selectBtn=FindChildComponent<SimpleButton>("SimpleButton_GotoTeam");
            selectBtn.Label= Lang.GetValue(MoudleName.heroWindow, "btnSelect");
            chipCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Count");
            patrolSprite = FindChildComponent<UISprite>("Sprite_Patrol");
            chipCountLabel.Title = Lang.GetValue(MoudleName.heroWindow, "fragCount");

            UIView.AddMouseClickEvent(selectBtn.gameObject, OnSelect);
            UIView.AddMouseClickEvent(ViewRoot, OnHeroDetail);
        }

        protected override void OnData()
        {
            base.OnData();
            // Data that is not HeroData leaves heroData null and skips the rest, so the labels
            // keep their earlier values; OnHeroDetail returns early in that case.
            heroData = Data as HeroData;
            if (heroData==null)
            {
                return;
            }
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            SetData(heroData, heroTemplate, false);

            int count = HeroManager.Singleton.GetHeroSpriteCountByTempId(heroTemplate.Id);
            // Example: 12 owned fragments for a hero needing 30 shows 12/30.
            chipCountLabel.Content = string.Format("{0}/{1}",count, heroTemplate.ComposeCount);

            isPatroling = LingDiManager.Singleton.HeroIsPatroling(heroTemplate.Id);
            patrolSprite.gameObject.SetActive(isPatroling);
            // The patrol state is kept so OnSelect refuses the pick even if the button still gets
            // a click.
            selectBtn.isEnabled = !isPatroling;

            // Every row registers its button under the same key btn_lingdiselecthero, each time
            // data is bound.
            UIModelLocator.Singleton.AddUI("btn_lingdiselecthero", new UIPointObject(selectBtn.gameObject, OnSelect, 0.2f));
        }

        private void OnSelect(object sender, EventArgs e)
        {
            if (isPatroling)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.lingdi, "cityAddTip"));
            }
            else
            {
                // The city info window reads selectHeroTemplateId; a nonzero value makes it show
                // the patrol setup panel for a status 1 territory.
                LingDiManager.Singleton.selectHeroTemplateId = heroData.templateId;
                WindowManager.ShowWindow(Constant.WindowType.WINDOW_CITY_INFO, LingDiManager.Singleton.currentLingdiInfoData);
            }
        }

        private void OnHeroDetail(object sender, EventArgs e)
        {
            if (heroData==null)
            {
                return;
            }
            HeroDetailManager.Singleton.OpenHeroDetail(null, heroData.templateId);
        }
    }
}
