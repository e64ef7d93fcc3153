/*
 * Shows the header of an equipment detail view from an EquipItemTemplate and an optional owned
 * CommonItemData. The header covers the name coloured by star, type, icon, star-based effect and
 * colour, quality, level, refine level, star count and god skill line. SetData stores both and
 * calls Refresh. Three server notifications, for enhance, refine and star-up, update the stored
 * item when their index matches and then refresh again, so the panel follows upgrades made while
 * it is open. The subscriptions made in OnInitComponents are removed in OnDestroy; enhance and
 * star-up use string keys, while refine uses a NotificationType constant.
 */
namespace Assets.Scripts.Game.Moudles.Equipment
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.Template.Skill;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class ContentDetailEquipInfo : UIWindow
    {
        private UILabel equipNameLabel;
        private UIPlus namePlus;
        private UILabel equipTypeLabel;
        private Image iconImage;
        private Image itemEffectImage;
        private UILabel leveLabel;
        private SimpleLabel refineLeveLabel;
        private SimpleLabel qualityLabel;
        private UISprite equipColorSprite;
        private UIEffect uiEffect;
        private HeroStar heroStar;
        private UILabel godSkilLabel;
        private UISprite contentBgSprite;
        private CommonItemData itemData;
        private EquipItemTemplate itemTemplate;

        public ContentDetailEquipInfo(GameObject obj)
        {
            base.ViewRoot = obj;
        }

        private void GC_ENHANCE_EQUIP_SUCC(MessageObject eb)
        {
            // The payload is an object array of a boxed short index and a boxed short level.
            // Unboxing needs those exact types, so a payload carrying ints would throw
            // InvalidCastException.
            object[] values = (object[]) eb.MsgValue;
            short index = (short) values[0];
            short level = (short) values[1];
            // Ignored while itemData is null, which is the case when a
            // template is shown without an owned item.
            if (this.itemData != null && this.itemData.index == index)
            {
                this.itemData.level = level;
                this.Refresh();
            }
        }

        private void GC_EQUIP_REFINE_RESULT(MessageObject eb)
        {
            // The refine payload holds three boxed ints: index, refine level and refine exp. The
            // level is narrowed to short to fit the item's field.
            object[] values = (object[]) eb.MsgValue;
            int index = (int) values[0];
            int refineLevel = (int) values[1];
            int refineExp = (int) values[2];
            if (this.itemData != null && this.itemData.index == index)
            {
                this.itemData.refineLevel = (short) refineLevel;
                this.itemData.refineExp = refineExp;
                this.Refresh();
            }
        }

        private void GC_EQUIP_STAR_UP_SUCC(MessageObject eb)
        {
            object[] values = (object[]) eb.MsgValue;
            short index = (short) values[0];
            int star = (int) values[1];
            // Instead of patching a field, the whole item is fetched again from ItemManager by
            // index, and the stored reference is replaced. If the lookup yields null, Refresh
            // takes its no-item branch.
            if (this.itemData != null && this.itemData.index == index)
            {
                this.itemData = ItemManager.Singleton.GetEquipmentDataByIndex(index);
                this.Refresh();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ENHANCE_EQUIP_SUCC", new NotificationManager.MsgCallback(this.GC_ENHANCE_EQUIP_SUCC));
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_EQUIP_REFINE_RESULT, new NotificationManager.MsgCallback(this.GC_EQUIP_REFINE_RESULT));
            NotificationManager.Instance.UnSubscribe("GC_EQUIP_STAR_UP_SUCC", new NotificationManager.MsgCallback(this.GC_EQUIP_STAR_UP_SUCC));
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.equipNameLabel = this.FindChildComponent<UILabel>("Label_EquipName");
            this.namePlus = this.equipNameLabel.GetComponent<UIPlus>();
            this.equipTypeLabel = this.FindChildComponent<UILabel>("Label_EquipType");
            this.iconImage = this.FindChildComponent<Image>("Image_Icon");
            this.itemEffectImage = this.FindChildComponent<Image>("Image_ItemEffect");
            this.leveLabel = this.FindChildComponent<UILabel>("Label_Level");
            this.refineLeveLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Refine");
            this.qualityLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Quality");
            this.equipColorSprite = this.FindChildComponent<UISprite>("Sprite_EquipColor");
            this.refineLeveLabel.Title = UI.Lang.GetValue(MoudleName.equipWindow, "jieShu");
            this.qualityLabel.Title = UI.Lang.GetValue(MoudleName.equipWindow, "qianLi");
            // The effect is loaded once here at a fixed scale and render queue; Refresh never
            // changes it.
            this.uiEffect = new UIEffect(base.FindChild("UIEffect", null).transform);
            this.uiEffect.Load("eff_514_zbjinglian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            this.uiEffect.SetShaderRenderQueue(0x11f8, false);
            this.heroStar = this.FindChildComponent<HeroStar>("HeroStar");
            this.godSkilLabel = this.FindChildComponent<UILabel>("Label_GodSkill");
            this.contentBgSprite = this.FindChildComponent<UISprite>("Sprite_Bg2");
            NotificationManager.Instance.Subscribe("GC_ENHANCE_EQUIP_SUCC", new NotificationManager.MsgCallback(this.GC_ENHANCE_EQUIP_SUCC));
            NotificationManager.Instance.Subscribe(NotificationType.GC_EQUIP_REFINE_RESULT, new NotificationManager.MsgCallback(this.GC_EQUIP_REFINE_RESULT));
            NotificationManager.Instance.Subscribe("GC_EQUIP_STAR_UP_SUCC", new NotificationManager.MsgCallback(this.GC_EQUIP_STAR_UP_SUCC));
        }

        /// <summary>
        /// Template fields are applied on every call, so itemTemplate must be set before Refresh
        /// runs. Item-dependent fields are applied only when itemData exists. With no item, the
        /// panel shows level "1" and refine "0", hides stars and the god skill line, and uses
        /// background height 120.
        /// </summary>
        private void Refresh()
        {
            this.equipNameLabel.text = this.itemTemplate.Name;
            this.namePlus.Color = ColorType.GetColorByStar(this.itemTemplate.Star);
            this.equipTypeLabel.text = $"【{EquipType.GetEquipNameBySubType(this.itemTemplate.SubType)}】";
            this.iconImage.Source = ResourcePath.GetItemImage(this.itemTemplate.IconId.ToString());
            this.itemEffectImage.Source = ResourcePath.GetEquipEffect(EquipType.GetEquipEffectByStar(this.itemTemplate.Star));
            this.qualityLabel.Content = this.itemTemplate.Quality.ToString();
            this.equipColorSprite.spriteName = EquipType.GetEquipColorByStar(this.itemTemplate.Star);
            if (this.itemData != null)
            {
                this.leveLabel.text = this.itemData.level.ToString();
                this.refineLeveLabel.Content = ((int) this.itemData.refineLevel).ToString();
                bool canStar = EquipManager.Singleton.CheckEquipStar(this.itemTemplate);
                // Stars are shown under the same condition ContentDetailAttribute uses for its
                // star section.
                if (canStar && !FuncOpenManager.Instance.IsCloseFuncByService(0x3f))
                {
                    this.heroStar.gameObject.SetActive(true);
                    this.heroStar.ItemWidth = 0x37;
                    this.heroStar.MaxCount = EquipManager.Singleton.GetMaxStar(this.itemTemplate.Id);
                    int itemStar = 0;
                    int godSkillAdd = 0;
                    // Both the star count and a god-skill value are read out of extraInfo through
                    // ref parameters; only itemStar is shown here.
                    EquipManager.Singleton.GetEquipStar(this.itemData.extraInfo, ref itemStar, ref godSkillAdd);
                    this.heroStar.Count = itemStar;
                    SkillTemplate template = EquipManager.Singleton.CheckGodSkill(this.itemData);
                    bool hasGodSkill = template != null;
                    this.godSkilLabel.gameObject.SetActive(hasGodSkill);
                    // The background grows to 0xa7 when the god skill line is visible and returns
                    // to 120 when it is not.
                    this.contentBgSprite.height = !hasGodSkill ? 120 : 0xa7;
                    if (hasGodSkill)
                    {
                        // The text is the localized title, a colon, then the skill description;
                        // for example, a title "T" and description "D" give "T:D".
                        this.godSkilLabel.text = UI.Lang.GetValue(MoudleName.equipWindow, "godSkillTitle") + ":" + template.Desc;
                    }
                }
                else
                {
                    this.heroStar.gameObject.SetActive(false);
                    this.godSkilLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                this.leveLabel.text = "1";
                this.refineLeveLabel.Content = "0";
                this.heroStar.gameObject.SetActive(false);
                this.godSkilLabel.gameObject.SetActive(false);
                this.contentBgSprite.height = 120;
            }
        }

        public void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
        {
            this.itemData = itemData;
            this.itemTemplate = itemTemplate;
            this.Refresh();
        }
    }
}
