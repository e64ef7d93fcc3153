/*
 * Shows a detail popup for one bag item. OnShow accepts either a CommonItemData or a bare int
 * template id as Data. It takes the item type from the data, or looks it up through ItemManager
 * for an int, then fills the name, colour, description, icon and frame from the matching template.
 * That template is kept so the go button can hide this window and open the acquisition-source
 * window for the item's id.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Moudles.Bag
{
    public class WindowItemDetail : Core.World.UI.UIWindow
    {
        private Image iconImage;
        private UIPlus nameLabel;
        private UILabel descLabel;
        private SimpleButton goBtn;
        private UISprite frameSprite;

        private CommonItemTemplate commonItemTemplate;
        private UsableItemTemplate usableItemTemplate;

        public WindowItemDetail()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            iconImage = FindChildComponent<Image>("Image_Icon");
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            descLabel = FindChildComponent<UILabel>("Label_Desc");
            goBtn = FindChildComponent<SimpleButton>("SimpleButton_Go");
            frameSprite = FindChildComponent<UISprite>("Sprite_IconBg");
            goBtn.Label = Lang.GetValue(MoudleName.bag,"btnGet");

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            UIView.AddMouseClickEvent(goBtn.gameObject, OnClickGo);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // With null Data the widgets and both template fields keep their values from the
            // previous show, so the go button still acts on that earlier item.
            if (Data == null)
            {
                return;
            }

            // Data of any type other than CommonItemData or int keeps these defaults, so the
            // lookup below is for normal-item template 0.
            ItemManager.ItemType itemType = ItemManager.ItemType.NormalItem;
            int templateId = 0;
            // Both templates are cleared on each show with Data, so OnClickGo uses only the item
            // now shown. An item type outside the two cases leaves both null, and the go button
            // then only hides the window.
            commonItemTemplate = null;
            usableItemTemplate = null;
            if (Data is CommonItemData)
            {
                CommonItemData data = Data as CommonItemData;
                templateId = data.templateId;
                itemType = (ItemManager.ItemType)data.itemType;
            }
            else if (Data is int)
            {
                templateId = (int)Data;
                itemType = ItemManager.Singleton.GetItemTypeByTemplateId(templateId);
            }
            switch (itemType)
            {
                case ItemManager.ItemType.NormalItem:
                    commonItemTemplate = ItemManager.Singleton.GetCommonItemTemplateById(templateId);
                    nameLabel.Text = commonItemTemplate.Name;
                    nameLabel.Color = ColorType.GetColorByStar(commonItemTemplate.Star);
                    descLabel.text = commonItemTemplate.Desc;
                    iconImage.Source = ResourcePath.GetItemImage(commonItemTemplate.IconId.ToString());
                    frameSprite.spriteName = ColorType.GetFrameByStar(commonItemTemplate.Star);
                    break;
                case ItemManager.ItemType.UseItem:
                    usableItemTemplate = ItemManager.Singleton.GetUseItemTemplateById(templateId);
                    nameLabel.Text = usableItemTemplate.Name;
                    nameLabel.Color = ColorType.GetColorByStar(usableItemTemplate.Star);
                    descLabel.text = usableItemTemplate.Desc;
                    iconImage.Source = ResourcePath.GetItemImage(usableItemTemplate.IconId.ToString());
                    frameSprite.spriteName = ColorType.GetFrameByStar(usableItemTemplate.Star);
                    break;
            }
        }

        /// <summary>
        /// The window is hidden before the source window opens. Both branches pass RewardType.Item,
        /// usable items included, with the template's Id.
        /// </summary>
        private void OnClickGo(object sender, EventArgs e)
        {
            Hide();
            if (commonItemTemplate != null)
            {
              WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, commonItemTemplate.Id, 0);
            }
            else if (usableItemTemplate != null)
            {
                WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, usableItemTemplate.Id, 0);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

}
