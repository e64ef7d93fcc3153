/*
 * Renders one list cell for a reward or obtained entry. OnData reads the bound GetItemData, hides
 * every icon variant, and then fills the frame, name and count according to its Type. That type
 * also picks what the icon shows: a currency sprite, or a loaded item or hero image. Item and
 * treasure rows resolve their visuals through ItemManager templates, hero rows through
 * HeroManager, and equipment fragments through equipment templates plus a fragment marker.
 * Clicking the cell opens a detail window only for ITEM entries, choosing the window by item
 * category. Clear resets the cell to an empty frame, and OnData falls back to it when bound to
 * null.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class UIGetItem : ListItem
    {
        /// <summary>
        /// The layout is loaded from the "Refine/UIGetItem" resource here, so the child lookups in
        /// OnInitComponents depend on that prefab's child names.
        /// </summary>
        public UIGetItem()
        {
            Load("Refine/UIGetItem");
        }

        /// <summary>
        /// Set from Data in OnData and nulled by Clear; the click handler returns early while it is
        /// null, so an emptied cell does nothing when tapped.
        /// </summary>
        private GetItemData itemData;

        // 物品
        private Image iconTexture;
        /// <summary>
        /// Used for the currency-like types, while iconTexture is used for items, treasures, heroes
        /// and equipment fragments; each case in OnData activates one of the two.
        /// </summary>
        private UISprite iconSprite;
        private UISprite frameSprite;
        private UILabel nameLabel;
        private UILabel numLabel;
        /// <summary>
        /// Overlay shown only for EQUIPFRAG entries; OnData hides it first on every bind so a
        /// reused cell does not keep it.
        /// </summary>
        private UISprite fragSprite;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            iconTexture = FindChildComponent<Image>("Texture_Icon");
            iconSprite = FindChildComponent<UISprite>("Sprite_Icon");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            numLabel = FindChildComponent<UILabel>("Label_Num");
            fragSprite = FindChildComponent<UISprite>("Sprite_Frag");
            // The click is registered on the whole root object, so a tap anywhere on the cell
            // reaches OnClickItemHandler.
            AddMouseClickEvent(ViewRoot, OnClickItemHandler);
        }

        /// <summary>
        /// Only ITEM entries react, and the category from ItemManager picks the window. Normal and
        /// usable items share the generic item detail window, and treasures get their own.
        /// Fragments and every other GetItemType are ignored.
        /// </summary>
        private void OnClickItemHandler(object sender, EventArgs e)
        {
            if (itemData == null) return;

            // 回调
            if (itemData.Type == GetItemType.ITEM)
            {
				ItemManager.ItemType type = ItemManager.Singleton.GetItemTypeByTemplateId(itemData.TemplateId);
                switch (type)
                {
                    case ItemManager.ItemType.NormalItem:
                    case ItemManager.ItemType.UseItem:
                        WindowManager.ToggleView(Constant.WindowType.WINDOW_ITEM_DETAIL, itemData.TemplateId);
                        break;
                    case ItemManager.ItemType.Equipment:
                        // Equipment detail goes through EquipDetailManager with no owned instance
                        // (null) and the template looked up by id, instead of the generic item
                        // window.
                        EquipDetailManager.Singleton.OpenEquipDetail(null, ItemManager.Singleton.GetEquipItemTemplateById(itemData.TemplateId), 0, false, false);//装备会区分已有没，所以用自己的描述
                        break;
                    case ItemManager.ItemType.Treasure:
                        WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASURE_DETAIL, itemData.TemplateId);
                        break;
                    case ItemManager.ItemType.Fragment:
                        break;
                }
            }
        }

        protected override void OnData()
        {
            base.OnData();
            itemData = (GetItemData)Data;
            // A null Data empties the cell through Clear and skips the type switch.
            if (itemData == null)
            {
                Clear();
                return;
            }

            // All three optional visuals are hidden up front because cells are reused. Each case
            // below re-enables only what it needs, and a type with no case leaves them all hidden.
            iconTexture.gameObject.transform.gameObject.SetActive(false);
            iconSprite.gameObject.transform.gameObject.SetActive(false);
            fragSprite.gameObject.SetActive(false);

            switch (itemData.Type)
            {
                case GetItemType.SILVER:
                    // The currency cases share one pattern: a sprite name from MoneyType, a fixed
                    // frame star level, a localized name from the roleProperties table by key, and
                    // the raw Num as the count.
                    iconSprite.spriteName = MoneyType.GetMoneySpriteName(3);
                    iconSprite.gameObject.transform.gameObject.SetActive(true);
                    frameSprite.spriteName = ColorType.GetFrameByStar(6);
                    nameLabel.text = Lang.GetValue(MoudleName.roleProperties, "silver");
                    numLabel.text = itemData.Num.ToString();
                    break;
                case GetItemType.HEROSPIRIT:
                    iconSprite.spriteName = MoneyType.GetMoneySpriteName(7);
                    iconSprite.gameObject.transform.gameObject.SetActive(true);
                    frameSprite.spriteName = ColorType.GetFrameByStar(4);
                    nameLabel.text = Lang.GetValue(MoudleName.roleProperties, "jianghun");
                    numLabel.text = itemData.Num.ToString();
                    break;
                case GetItemType.HEROGODSPIRIT:
                    iconSprite.spriteName = MoneyType.GetMoneySpriteName(9);
                    iconSprite.gameObject.transform.gameObject.SetActive(true);
                    frameSprite.spriteName = ColorType.GetFrameByStar(4);
                    nameLabel.text = Lang.GetValue(MoudleName.roleProperties, "shenhun");
                    numLabel.text = itemData.Num.ToString();
                    break;
                case GetItemType.PRESTIGE:
                    iconSprite.spriteName = MoneyType.GetMoneySpriteName(11);
                    iconSprite.gameObject.transform.gameObject.SetActive(true);
                    frameSprite.spriteName = ColorType.GetFrameByStar(4);
                    nameLabel.text = Lang.GetValue(MoudleName.roleProperties, "weiming");
                    numLabel.text = itemData.Num.ToString();
                    break;
                case GetItemType.ITEM:
                    // The item category decides where the template lives. Any nonzero category
                    // reads name, star, icon and frame through ItemManager by template id, while
                    // the enum's zero value falls back to the awake item templates.
                    ItemManager.ItemType type = ItemManager.Singleton.GetItemTypeByTemplateId(itemData.TemplateId);
                    if (type != 0)
                    {
                        nameLabel.text = ItemManager.Singleton.GetItemNameByTempId(itemData.TemplateId);
                        frameSprite.spriteName = ColorType.GetFrameByStar(ItemManager.Singleton.GetItemStarByTempId(itemData.TemplateId));
                        iconTexture.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(itemData.TemplateId));
						iconTexture.gameObject.transform.gameObject.SetActive(true);
						numLabel.text = itemData.Num.ToString();
                    }
                    else
                    {
                        AwakeItemTemplate template = ItemManager.Singleton.GetAwakeItemTemplate(itemData.TemplateId);
                        if (template != null)
                        {
                            nameLabel.text = template.Name;
                            frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
                            iconTexture.Source = ResourcePath.GetItemImage(template.IconId.ToString());
							iconTexture.gameObject.transform.gameObject.SetActive(true);
							numLabel.text = itemData.Num.ToString();
                        }
                        else
                        {
                            // When neither lookup finds the id, only a log line is written. Name,
                            // frame and count keep whatever they showed before, and the icon stays
                            // hidden.
                            UnityEngine.Debug.Log("not found AwakeItemTemplate:" + itemData.TemplateId);
                        }
                    }
					break;
                case GetItemType.TREASUREITEM:
                    // The texture is activated before the lookup, so it is visible on the fallback
                    // path too. For treasures the name is colored by star through ColorType,
                    // unlike plain items.
                    iconTexture.gameObject.transform.gameObject.SetActive(true);
                    TreasureItemTemplate treasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(itemData.TemplateId);
                    if (treasureTemplate != null)
                    {
                        nameLabel.text = ColorType.GetColorByStar(treasureTemplate.Star, treasureTemplate.Name);
                        frameSprite.spriteName = ColorType.GetFrameByStar(treasureTemplate.Star);
                        iconTexture.Source = ResourcePath.GetItemImage(treasureTemplate.IconId.ToString());
                    }
                    else
                    {
                        // A missing treasure template falls back to the general item lookups by
                        // the same id. The count is set after the branch, so it shows on both
                        // paths.
                        UnityEngine.Debug.Log("not found TreasureItem:" + itemData.TemplateId);
                        nameLabel.text = ItemManager.Singleton.GetItemNameByTempId(itemData.TemplateId);
                        frameSprite.spriteName = ColorType.GetFrameByStar(ItemManager.Singleton.GetItemStarByTempId(itemData.TemplateId));
                        iconTexture.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(itemData.TemplateId));
                        iconTexture.gameObject.transform.gameObject.SetActive(true);
                    }
                    numLabel.text = itemData.Num.ToString();
                    break;
                case GetItemType.HERO:
                    iconTexture.gameObject.transform.gameObject.SetActive(true);
                    // Hero entries use the character head image instead of an item image. If the
                    // template is missing, name, count and icon source are blanked, while the
                    // frame keeps its previous sprite.
                    HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(itemData.TemplateId);
                    if (heroTemplate != null)
                    {
                        nameLabel.text = ColorType.GetColorByStar(heroTemplate.Star, heroTemplate.Name);
                        frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
                        iconTexture.Source = ResourcePath.GetCharHead(heroTemplate.Icon.ToString());
                        numLabel.text = itemData.Num.ToString();
                    }
                    else
                    {
                        UnityEngine.Debug.Log("not found HeroTemplate:" + itemData.TemplateId);
                        nameLabel.text = string.Empty;
                        numLabel.text = string.Empty;
                        iconTexture.Source = null;
                    }
                    break;
                case GetItemType.GOLD:
                    iconSprite.spriteName = MoneyType.GetMoneySpriteName(1);
                    iconSprite.gameObject.transform.gameObject.SetActive(true);
                    frameSprite.spriteName = ColorType.GetFrameByStar(6);
                    nameLabel.text = Lang.GetValue(MoudleName.roleProperties, "gold");
                    numLabel.text = itemData.Num.ToString();
					break;
                case GetItemType.EQUIPFRAG:
                    // The fragment marker is shown before the template check, so it stays on even
                    // when the equipment template is missing and the text is blanked.
                    fragSprite.gameObject.SetActive(true);
                    EquipItemTemplate template2 = ItemManager.Singleton.GetEquipItemTemplateById(itemData.TemplateId);
                    if (template2 != null)
                    {
                        // The name comes from the common "fragText" localized format, with the
                        // equipment name as its argument.
                        nameLabel.text = Lang.GetValue(MoudleName.common, "fragText",template2.Name );
                        frameSprite.spriteName = ColorType.GetFrameByStar(template2.Star);
                        iconTexture.Source = ResourcePath.GetItemImage(template2.IconId.ToString());
                        iconTexture.gameObject.transform.gameObject.SetActive(true);
                        numLabel.text = itemData.Num.ToString();
                    }
                    else
                    {
                        UnityEngine.Debug.Log("not found equipfrag:" + itemData.TemplateId);
                        nameLabel.text = string.Empty;
                        numLabel.text = string.Empty;
                        iconTexture.Source = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the cell to its empty look: data dropped, both icons emptied and hidden, frame
        /// set to the "ItemBg" sprite, and both labels blanked. The fragment marker is left as it
        /// is until the next OnData hides it.
        /// </summary>
        public override void Clear()
        {
            itemData = null;
            iconSprite.spriteName = string.Empty;
            iconSprite.gameObject.transform.gameObject.SetActive(false);
            iconTexture.Source = string.Empty;
            iconTexture.gameObject.transform.gameObject.SetActive(false);
            frameSprite.spriteName = "ItemBg";
            nameLabel.text = string.Empty;
            numLabel.text = string.Empty;
        }

    }
}
