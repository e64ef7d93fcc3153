/*
 * Shows the result of a star level change. It displays the player's name coloured by the old and
 * new star counts, four attribute rows with old and new values, the hero model and two UI effects.
 * OnInitComponents builds the rows, model and effects once; each OnShow refills them. The old
 * values come from fields on DestinyManager, and the new ones come from the player hero's current
 * template and properties. Clicking the background clears the effects and the model, then hides
 * the window.
 */
using System;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Destiny {
    class WindowStarLevelSuccess : UIWindow {
        UILabel lastLabel;
        UILabel currentLabel;
        StarLevelItem attackItem;
        StarLevelItem hpItem;
        StarLevelItem phyDefItem;
        StarLevelItem magicDefItem;
        HeroData heroData;
        TextureModel body;

        UIEffect uiEffect1;
        UIEffect uiEffect2;

        protected override void OnInitComponents() {
            // These flags tie the window's render UI to showing and hiding: it is rendered on show
            // and disabled on hide.
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;

            base.OnInitComponents();
            lastLabel = FindChildComponent<UILabel>("Label_LastStar");
            currentLabel = FindChildComponent<UILabel>("Label_CurrentStar");
            // Each row wraps one child object by name, and its title comes from PropertiesType for
            // the matching attribute key.
            hpItem = new StarLevelItem(FindChild("Attr0_Hp"));
            attackItem = new StarLevelItem(FindChild("Attr1_Atk"));
            phyDefItem = new StarLevelItem(FindChild("Attr2_PhyDefense"));
            magicDefItem = new StarLevelItem(FindChild("Attr3_MagicDefense"));
            hpItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP);
            attackItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK);
            phyDefItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);
            magicDefItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);
            body = new TextureModel(FindChildComponent<UITexture>("Body"));

            // Both effects are parented under the same UIEffect child; OnShow loads a different
            // effect resource into each.
            uiEffect1 = new UIEffect(FindChild("UIEffect").transform);
            uiEffect2 = new UIEffect(FindChild("UIEffect").transform);

            AddChildMouseClickEvent("Sprite_Bg", OnClose);
        }

        protected override void OnShow() {
            base.OnShow();
            heroData = HeroManager.Singleton.GetPlayerHero();
            HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);

            // The old star count comes from DestinyManager.starCount, and the new one from the
            // player hero template's Star.
            lastLabel.text = ColorType.GetColorByStar(DestinyManager.Singleton.starCount, PlayerModelLocator.Singleton.character.name, false);
            int currentStar = template.Star;
            currentLabel.text = ColorType.GetColorByStar(currentStar, PlayerModelLocator.Singleton.character.name, false);

            // Old values are DestinyManager's stored star attributes, and new values are the
            // hero's current properties.
            attackItem.SetData(DestinyManager.Singleton.starAtk, HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK));
            hpItem.SetData(DestinyManager.Singleton.starHp, HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_HP));
            phyDefItem.SetData(DestinyManager.Singleton.starPhyDef, HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE));
            magicDefItem.SetData(DestinyManager.Singleton.starMagicDef, HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE));


            // The model is the hero template's by default; when the worn avatar id resolves to an
            // avatar item template, that template's ModelId is used instead.
            string model = template.Model;
            int avatarId = FashionManager.Singleton.WearAvatarId;
            AvatarItemTemplate avatarItemTemplate = ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
            if (avatarItemTemplate != null) {
                model = avatarItemTemplate.ModelId.ToString();
            }
            body.Load(model, 0f, 1.4f, 0f);

            uiEffect1.Load("eff_510_wjjinjiecg-hou", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect2.Load("eff_510_wjjinjiecg-qian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
        }

        /// <summary>
        /// The effects and the model are cleared before hiding, so the next OnShow loads them
        /// afresh.
        /// </summary>
        void OnClose(System.Object sender, System.EventArgs e) {
            uiEffect1.Clear();
            uiEffect2.Clear();
            body.Clear();
            Hide();
        }
    }


    /// <summary>
    /// One attribute row with a title and an old and a new value.
    /// </summary>
    class StarLevelItem : UIView {
        UILabel titleLabel;
        UILabel lastLabel;
        UILabel currentLabel;


        /// <summary>
        /// Only sets ViewRoot to the given object; the labels are looked up under it in
        /// OnInitComponents.
        /// </summary>
        public StarLevelItem(GameObject obj) {
            this.ViewRoot = obj;
        }

        protected override void OnInitComponents() {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            lastLabel = FindChildComponent<UILabel>("Label_LastValue");
            currentLabel = FindChildComponent<UILabel>("Label_CurrentValue");
        }

        public string Title {
            set {
                titleLabel.text = value;
            }
        }

        /// <summary>
        /// Writes both ints as plain text with no formatting.
        /// </summary>
        public void SetData(int lastValue, int currentValue){
            lastLabel.text = lastValue.ToString();
            currentLabel.text = currentValue.ToString();
        }


    }
}
