/*
 * Hero list row built on UIHeroBaseItem. OnData takes the bound HeroData, and UpdateData draws the
 * shared card plus the formation marker, quality, level, property 610 and an upgrade button. The
 * row listens for GC_HERO_PROPERTY_CHANGED from init until OnDestroy and redraws when the changed
 * uuid matches its own hero. Clicking the row opens hero details; the upgrade button opens them
 * with extra arguments when upgrading is allowed.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UIHeroItem : UIHeroBaseItem
    {
        private UISprite formationSprite;
        private UILabel levelLabel;
        private UILabel ziZhiLabel;
        private UILabel destinyLabel;
        private SimpleButton levelUpBtn;

        private HeroData heroData;
        private HeroTemplate heroTemplate;

        public UIHeroItem()
        {
            Load("Hero/UIHeroItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            formationSprite = FindChildComponent<UISprite>("Sprite_Formation");
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            ziZhiLabel = FindChildComponent<UILabel>("Label_Zizhi");
            destinyLabel = FindChildComponent<UILabel>("Label_Destiny");
            levelUpBtn = FindChildComponent<SimpleButton>("SimpleButton_LevelUp");

            levelUpBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnUpgrade");
            AddMouseClickEvent(levelUpBtn.gameObject, OnClickLevelUp);
            AddMouseClickEvent(ViewRoot, OnClickDetail);

            // Paired with the UnSubscribe in OnDestroy; dropping either side would leave a handler
            // attached for a destroyed row.
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
        }

        protected override void OnData()
        {
            base.OnData();
            heroData = Data as HeroData;

            // Data that is not HeroData leaves the row showing its previous hero.
            if (heroData == null)
            {
                return;
            }

            UpdateData();
        }

        private void UpdateData()
        {
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);

            SetData(heroData, heroTemplate, false);


            bool isCaptain = HeroManager.Singleton.IsFarmation(heroData);
            bool isPartner = HeroManager.Singleton.IsPartner(heroData);
            // The marker shows only when IsFarmation is true, and IsPartner picks between the two
            // sprite names; MakePixelPerfect resizes it to the new sprite.
            formationSprite.transform.gameObject.SetActive(isCaptain);
            formationSprite.spriteName = isPartner ? "text_partner" : "text_yszh";
            formationSprite.MakePixelPerfect();

            ziZhiLabel.text = heroTemplate.Quality.ToString();

            levelLabel.text = HeroManager.Singleton.GetHeroProperty(heroData, 603).ToString();
            destinyLabel.text = Lang.GetValue(MoudleName.heroWindow,"textLevel",HeroManager.Singleton.GetHeroProperty(heroData,610));
            // The button state is recomputed on each redraw. The guide entry registered next is
            // keyed by ItemIndex; e.g. ItemIndex 3 gives "btn_heroupgrade3".
            levelUpBtn.isEnabled = HeroManager.Singleton.IsCanUpgrade(heroData);
            //绑定引导
            UIModelLocator.Singleton.AddUI("btn_heroupgrade" + ItemIndex, new UIPointObject(levelUpBtn.gameObject, OnClickLevelUp));
        }

        private void GC_HERO_PROPERTY_CHANGED(MessageObject eb)
        {
            if (heroData != null)
            {
                // The message value must be a boxed long uuid; any other type makes the unboxing
                // cast throw InvalidCastException.
                long uuid = (long)eb.MsgValue;
                if (heroData.uuid == uuid)
                {
                    // Re-reads the hero from HeroManager, so the redraw uses the record the
                    // manager now holds.
                    heroData = HeroManager.Singleton.GetHerosById(heroData.uuid);
                    UpdateData();
                }
            }
        }
        
        private void OnClickDetail(object sender, EventArgs e)
        {
            if (heroData == null)
                return;
            HeroDetailManager.Singleton.OpenHeroDetail(heroData);
        }
        private void OnClickLevelUp(object sender,System.EventArgs e)
        {
            // This handler is also handed to UIPointObject, so it checks IsCanUpgrade itself
            // instead of relying on the button's isEnabled.
            if (heroData == null || HeroManager.Singleton.IsCanUpgrade(heroData)==false)
                return;
            HeroDetailManager.Singleton.OpenHeroDetail(heroData, 0, 1);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
        }
    }
}
