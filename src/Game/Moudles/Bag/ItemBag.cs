/*
 * Provides the list row for ordinary bag items, built from the Bag/Item_Bag prefab.
 * OnInitComponents binds the child widgets and click handlers by name. OnData then fills them from
 * either a normal-item or a usable-item template, chosen by the row data's itemType. The template
 * found in OnData is kept in a field so the click handlers can use it later: the frame opens a
 * detail or pack view, and the use button either jumps elsewhere or sends a use request. Each row
 * also registers its use button with the UI locator under a per-template key that guide steps
 * point at.
 */
using System;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using static Assets.Scripts.Game.Main;
using Assets.Scripts.Game.Moudles.Hero;
namespace Assets.Scripts.Game.Moudles.Bag
{
    public class ItemBag : ListItem
    {
        private Image iconImage;
        private UISprite frameSprite;
        private SimpleButton useBtn;
        private UIPlus namePlus;
        private UILabel itemCountLabel;
        private UILabel descLabel;

        /// <summary>
        /// Set in OnData; both click handlers read it, so they assume OnData has already run for
        /// this row.
        /// </summary>
        private CommonItemData commonItemData;
        /// <summary>
        /// OnData refreshes only the template that matches the current item type. The other
        /// template field keeps whatever an earlier data assignment stored in it.
        /// </summary>
        private CommonItemTemplate commonItemTemplate;
        private UsableItemTemplate usableItemTemplate;

        public ItemBag()
        {
            // UIAwakeItem loads the same prefab, so the child names looked up below must exist in
            // it.
            Load("Bag/Item_Bag");
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            iconImage = FindChildComponent<Image>("Image_Icon");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            useBtn = FindChildComponent<SimpleButton>("SimpleButton_Use");
            namePlus = FindChildComponent<UIPlus>("Label_Name");
            itemCountLabel = FindChildComponent<UILabel>("Label_LeftCount");
            descLabel = FindChildComponent<UILabel>("Label_Desc");

            AddChildMouseClickEvent("Sprite_Frame", OnClickItem);
            UIView.AddMouseClickEvent(useBtn.gameObject, OnClickUse);
        }
        protected override void OnData()
        {
            base.OnData();
            commonItemData = Data as CommonItemData;
            // itemType is compared as an int. A type other than NormalItem or UseItem leaves the
            // widgets showing the previous data, but the locator entry below is still registered.
            if (commonItemData.itemType == (int)ItemManager.ItemType.NormalItem)
            {
                commonItemTemplate = ItemManager.Singleton.GetCommonItemTemplateById(commonItemData.templateId);
                namePlus.Text = commonItemTemplate.Name;
                namePlus.Color = ColorType.GetColorByStar(commonItemTemplate.Star);
                descLabel.text = commonItemTemplate.Desc;
                itemCountLabel.text = commonItemData.count.ToString();
                iconImage.Source = ResourcePath.GetItemImage(commonItemTemplate.IconId.ToString());
                frameSprite.spriteName = ColorType.GetFrameByStar(commonItemTemplate.Star);
                // A normal item shows the use button only when its template has ButtonDesc text,
                // and that text becomes the button caption.
                if (string.IsNullOrEmpty(commonItemTemplate.ButtonDesc))
                {
                    useBtn.IsActive = false;
                }
                else
                {
                    useBtn.IsActive = true;
                    useBtn.Label = commonItemTemplate.ButtonDesc;
                }
            }
            else if (commonItemData.itemType == (int)ItemManager.ItemType.UseItem)
            {
                usableItemTemplate = ItemManager.Singleton.GetUseItemTemplateById(commonItemData.templateId);
                namePlus.Text = usableItemTemplate.Name;
                namePlus.Color = ColorType.GetColorByStar(usableItemTemplate.Star);
                descLabel.text = usableItemTemplate.Desc;
                itemCountLabel.text = commonItemData.count.ToString();
                // Usable items always show the button, with the shop module's use caption.
                useBtn.IsActive = true;
                iconImage.Source = ResourcePath.GetItemImage(usableItemTemplate.IconId.ToString());
                frameSprite.spriteName = ColorType.GetFrameByStar(usableItemTemplate.Star);
                useBtn.Label = Lang.GetValue(MoudleName.shop,"btnUse");
            }
            // The key is "btn_baguse" followed by the template id; for template 1001 it is
            // "btn_baguse1001". WindowBag's guide callback builds a PointStep with the same key so
            // it can point at this row's button.
            UIModelLocator.Singleton.AddUI("btn_baguse" + commonItemData.templateId, new UIPointObject(useBtn.gameObject, OnClickUse, 0.5f));
        }

        /// <summary>
        /// Usable items of sub type 3 open the pack contents view instead of the detail window.
        /// </summary>
        private void OnClickItem(object sender, System.EventArgs e)
        {
            if (commonItemData.itemType == (int)ItemManager.ItemType.UseItem&& usableItemTemplate.SubType==3)
            {
                WindowManager.ToggleView(Constant.WindowType.WINDOW_VIP_PACK_INFO, usableItemTemplate.RewardId);
            }
            else
            {
                // WindowItemDetail accepts this CommonItemData and reads its templateId and
                // itemType.
                WindowManager.ToggleView(Constant.WindowType.WINDOW_ITEM_DETAIL, commonItemData);
            }
        }

        private void OnClickUse(object sender, System.EventArgs e)
        {
            if (commonItemData.itemType == (int)ItemManager.ItemType.NormalItem)
            {
                // A normal item is not consumed; the button navigates using the template's FuncId
                // and LinkMenu.
                JumpUIManager.Singleton.Jump(commonItemTemplate.FuncId, commonItemTemplate.LinkMenu, -1);
            }
            else if (commonItemData.itemType == (int)ItemManager.ItemType.UseItem)
            {
                switch (usableItemTemplate.SubType)
                {
                    case 5:
                        // SubType 5 first opens a reward picker. The chosen index, cast to short,
                        // replaces the 1 that the other subtypes send as the third argument.
                        WindowSelectItemReward.Open(usableItemTemplate.RewardId, index =>
                        {
                            ItemCGMessage.CG_USE_ITEM((byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Item, commonItemData.index, (short)index);
                        });
                        break;
                    case 6:
                        // For SubType 6 the use request is sent only when the ITEM function check
                        // passes; otherwise the click does nothing.
                        if (FuncOpenManager.Instance.CheckFun(FuncId.ITEM))
                        {
                            ItemCGMessage.CG_USE_ITEM((byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Item, commonItemData.index, 1);
                        }
                        break;
                    default:
                        // Every other subtype sends the row's bag index with a third argument of
                        // 1.
                        ItemCGMessage.CG_USE_ITEM((byte)Assets.Scripts.Game.Manager.ItemManager.BagType.Item, commonItemData.index, 1);
                        break;
                }
            }
        }
    }
}
