/*
 * A detail panel for one treasure item, built on an existing GameObject that the caller passes in.
 * SetData stores the owned item data, which may be null, and the item template, then calls
 * Refresh. Refresh fills the name and star colour, the type, the icon and effect images, the
 * quality and the colour sprite. It then shows the level and refine level. Refresh is also
 * subscribed in OnInitComponents to the enhance-success and refine-result notifications, and
 * unsubscribed in OnDestroy. Those notifications redraw the panel from the data and template
 * references stored by the last SetData.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Treasure
{
    class ContentDetailTreasureInfo : UIWindow
    {
        UILabel equipNameLabel;
        UIPlus namePlus;

        UILabel equipTypeLabel;

        Image iconImage;
        Image itemEffectImage;

        UILabel leveLabel;
        SimpleLabel refineLeveLabel;
        SimpleLabel qualityLabel;
        UISprite equipColorSprite;
        UIEffect uiEffect;

        CommonItemData itemData;
        Template.item.TreasureItemTemplate itemTemplate;
        /// <summary>
        /// No prefab is loaded; the given object becomes the view root whose children
        /// OnInitComponents looks up.
        /// </summary>
        public ContentDetailTreasureInfo(GameObject obj)
        {
            this.ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            equipNameLabel = FindChildComponent<UILabel>("Label_EquipName");
            namePlus = equipNameLabel.GetComponent<UIPlus>();
            equipTypeLabel = FindChildComponent<UILabel>("Label_EquipType");
            iconImage = FindChildComponent<Image>("Image_Icon");
            itemEffectImage = FindChildComponent<Image>("Image_ItemEffect");
            leveLabel = FindChildComponent<UILabel>("Label_Level");
            refineLeveLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Refine");
            qualityLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Quality");
            equipColorSprite = FindChildComponent<UISprite>("Sprite_EquipColor");

            refineLeveLabel.Title = Lang.GetValue(MoudleName.equipWindow, "jieShu");
            qualityLabel.Title = Lang.GetValue(MoudleName.equipWindow, "qianLi");

            uiEffect = new UIEffect(FindChild("UIEffect").transform);
            uiEffect.Load("eff_514_zbjinglian", UIEffect.EffectLayerType.TransparentFX, false);
            // The effect is loaded under the "UIEffect" child, and its shader render queue is set
            // to 4600.
            uiEffect.SetShaderRenderQueue(4600);

            // Both notifications go to Refresh, which ignores its message argument.
            NotificationManager.Instance.Subscribe("GC_ENHANCE_EQUIP_SUCC", Refresh);
            NotificationManager.Instance.Subscribe(NotificationType.GC_EQUIP_REFINE_RESULT, Refresh);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ENHANCE_EQUIP_SUCC", Refresh);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_EQUIP_REFINE_RESULT, Refresh);
        }

        public void SetData(CommonItemData itemData, Template.item.TreasureItemTemplate itemTemplate)
        {
            this.itemData = itemData;
            this.itemTemplate = itemTemplate;
            // Null is passed because Refresh never reads the message.
            Refresh(null);
        }

        private void Refresh(MessageObject eb)
        {
            // Until SetData supplies a template, notifications leave the panel unchanged.
            if (itemTemplate == null)
                return;

            equipNameLabel.text = itemTemplate.Name;
            namePlus.Color = ColorType.GetColorByStar(itemTemplate.Star);
            equipTypeLabel.text = string.Format("【{0}】", EquipType.GetEquipNameBySubType(itemTemplate.SubType));
            iconImage.Source = ResourcePath.GetItemImage(itemTemplate.IconId.ToString());
            itemEffectImage.Source = ResourcePath.GetEquipEffect(EquipType.GetEquipEffectByStar(itemTemplate.Star));
            qualityLabel.Content = itemTemplate.Quality.ToString();
            equipColorSprite.spriteName = EquipType.GetEquipColorByStar(itemTemplate.Star);
            // Without item data, for example a template-only preview, the refine row is hidden and
            // the level shows 1. The hidden refine content keeps whatever text it had before.
            refineLeveLabel.gameObject.SetActive(itemData != null);
            if (itemData != null)
            {
                leveLabel.text = itemData.level.ToString();
                refineLeveLabel.Content = itemData.washLevel.ToString();
            }
            else
            {
                leveLabel.text = "1";
            }
        }
    }
}
