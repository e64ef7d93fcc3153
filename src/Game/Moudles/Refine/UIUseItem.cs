/*
 * Drives one selection slot in the refine screen, built on a GameObject supplied by the caller.
 * SetData takes an id whose type depends on RefineManager.CurState, fills icon, frame, level and
 * name from the owned entry and its template, and hands the resolved entry back through the
 * callback. Clicking a filled slot removes that id from the selection, broadcasts
 * "REFINE_REMOVEED" and empties the slot. Clicking an empty slot prepares a temporary list and
 * opens the add-item window for the current type. SetIndex exposes the slot to guide pointers
 * under an indexed key.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using UnityEngine;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class UIUseItem : UIView
    {
        // hero
        private Image iconSprite;
        private UISprite frameSprite;
        /// <summary>
        /// Visible only while the slot is empty: Clear shows it and ShowIcon hides it.
        /// </summary>
        private UISprite addSprite;
        private UILabel levelLabel;
        private UISprite levelBg;
        private UILabel nameLabel;
		
        /// <summary>
        /// Optional child. Every use checks it with Unity's object truth test, so a prefab without
        /// an "EquipStar" child leaves it null and star display is skipped.
        /// </summary>
        private HeroStar equipStar;
        /// <summary>
        /// ViewRoot is assigned directly from the given object rather than loaded, so the caller
        /// supplies the slot's existing scene object.
        /// </summary>
        public UIUseItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        /// <summary>
        /// Holds the raw id passed to SetData: a long for heroes, a string for equipment and
        /// treasures. The click handler casts it back by the current CurState, so CurState must
        /// still match the type of the stored id when the slot is clicked.
        /// </summary>
        private object data;
        /// <summary>
        /// Null data empties the slot and still calls the callback with null. For each known type,
        /// the callback receives the looked-up entry, null or not, after the labels are updated. A
        /// CurState with no case shows nothing and does not call the callback.
        /// </summary>
        public void SetData(object data, Action<object> callback)
        {
            this.data = data;
            if (data == null)
            {
                Clear();
                if (callback != null)
                    callback(null);
                return;
            }

            switch (RefineManager.Singleton.CurState)
            {
                case ContentRefine.RefineType.Hero:
                    ShowIcon(IconType.Hero);
                    // This unboxing cast requires a boxed long; a boxed int would throw here.
                    long id = (long)data;
                    HeroData hero = HeroManager.Singleton.GetHerosById(id);
                    if (hero != null)
                    {
                        // The level label shows the value HeroManager returns for property id 603
                        // of this hero.
                        levelLabel.text = HeroManager.Singleton.GetHeroProperty(hero, 603).ToString();
                        HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(hero.templateId);
                        // A missing template blanks the name and icon, but the frame keeps the
                        // sprite from the previous binding.
                        if (template != null)
                        {
                            nameLabel.text = ColorType.GetColorByStar(template.Star, template.Name);
                            iconSprite.Source = ResourcePath.GetCharHead(template.Icon.ToString());
                            frameSprite.spriteName =  ColorType.GetFrameByStar(template.Star);
                        }
                        else
                        {
                            nameLabel.text = string.Empty;
                            iconSprite.Source = null;
                        }
                    }
                    else
                    {
                        levelLabel.text = string.Empty;
                        nameLabel.text = string.Empty;
                        iconSprite.Source = null;
                    }

                    if (callback != null)
                        callback(hero);
                    break;
                case ContentRefine.RefineType.Equip:
                    ShowIcon(IconType.Equip);
                    string equipId = (string)data;
                    CommonItemData equip = RefineManager.Singleton.GetEquipmentItemById(equipId);
                    if (equip != null)
                    {
                        levelLabel.text = equip.level.ToString();
                        EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(equip.templateId);
                        if (template != null)
                        {
                            nameLabel.text = ColorType.GetColorByStar(template.Star, template.Name);
                            iconSprite.Source = ResourcePath.GetItemImage(template.IconId.ToString());
                            frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
                        }
                        else
                        {
                            nameLabel.text = string.Empty;
                            iconSprite.Source = null;
                        }
                        //装备星级
                        bool isShowEquipStar = !FuncOpenManager.Instance.IsCloseFuncByService(FuncType.EquipStarUp);
                        if (isShowEquipStar && equipStar)
                        {
                            int maxStar = 0;
                            int currentStar = 0;
                            // GetEquipStar fills both values from the equipment's extra info
                            // through ref parameters. The widget's count and maximum are both set
                            // to maxStar, with item width 30 and distance 22.
                            EquipManager.Singleton.GetEquipStar(equip.extraInfo, ref maxStar, ref currentStar);
                            equipStar.gameObject.SetActive(true);
                            equipStar.MaxCount = equipStar.Count = maxStar;
                            equipStar.ItemWidth = 30;
                            equipStar.Distance = 22;
                        }
                        
                    }
                    else
                    {
                        levelLabel.text = string.Empty;
                        nameLabel.text = string.Empty;
                        iconSprite.Source = null;
                    }
                    if (callback != null)
                        callback(equip);
                    break;
                case ContentRefine.RefineType.TreasureItem:
                    ShowIcon(IconType.Item);
                    string treasureId = (string)data;
                    // Treasure entries are fetched through RefineManager and shown with item
                    // images, like equipment but without stars.
                    CommonItemData treasureData = RefineManager.Singleton.GetTreasuretemById(treasureId);
                    if (treasureData != null)
                    {
                        levelLabel.text = treasureData.level.ToString();
                        TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(treasureData.templateId);
                        if (template != null)
                        {
                            nameLabel.text = ColorType.GetColorByStar(template.Star, template.Name);
                            iconSprite.Source = ResourcePath.GetItemImage(template.IconId.ToString());
                            frameSprite.spriteName = ColorType.GetFrameByStar(template.Star);
                        }
                        else
                        {
                            nameLabel.text = string.Empty;
                            iconSprite.Source = null;
                        }
                    }
                    else
                    {
                        levelLabel.text = string.Empty;
                        nameLabel.text = string.Empty;
                        iconSprite.Source = null;
                    }

                    if (callback != null)
                        callback(treasureData);
                    break;
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // initialize components here
            iconSprite = FindChildComponent<Image>("Sprite_Icon");
            frameSprite = FindChildComponent<UISprite>("Sprite_IconFrame");
            addSprite = FindChildComponent<UISprite>("Sprite_Add");
            nameLabel = FindChildComponent<UILabel>("Label_Name");
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            levelBg = FindChildComponent<UISprite>("Sprite_Level");
            equipStar = FindChildComponent<HeroStar>("EquipStar");
            AddMouseClickEvent(ViewRoot, OnClickItemHandler);
        }

        /// <summary>
        /// Removal casts the id stored by SetData according to CurState. The notification is sent
        /// before Clear empties the slot.
        /// </summary>
        private void OnClickItemHandler(object sender,EventArgs e)
        {
            if (data != null)
            {
                switch (RefineManager.Singleton.CurState)
                {
                    case ContentRefine.RefineType.Hero:
                        RefineManager.Singleton.RemoveHero((long)data);
                        // notify
                        NotificationManager.Instance.Notify("REFINE_REMOVEED");
                        Clear();
                        break;
                    case ContentRefine.RefineType.Equip:
                        RefineManager.Singleton.RemoveEquip((string)data);
                        //notify
                        NotificationManager.Instance.Notify("REFINE_REMOVEED");
                        Clear();
                        break;
                    case ContentRefine.RefineType.TreasureItem:
                        RefineManager.Singleton.RemoveItem((string)data);
                        //notify
                        NotificationManager.Instance.Notify("REFINE_REMOVEED");
                        Clear();
                        break;
                }
            }
            else
            {
                // An empty slot starts a new selection. Manager data is reset first, then the list
                // for CurState is copied into the temp list that the add window edits, and
                // CurState is passed to the window as its Data.
                RefineManager.Singleton.ResetData();
                switch (RefineManager.Singleton.CurState)
                {
                    case ContentRefine.RefineType.Hero:
                        RefineManager.Singleton.CopyHeroListToTemp();
                        break;
                    case ContentRefine.RefineType.Equip:
                        RefineManager.Singleton.CopyEquipListToTemp();
                        break;
                    case ContentRefine.RefineType.TreasureItem:
                        RefineManager.Singleton.CopyItemListToTemp();
                        break;
                }
                WindowManager.ToggleView(Constant.WindowType.WINDOW_ADD_REFINE_ITEM, RefineManager.Singleton.CurState);
            }
        }

        /// <summary>
        /// Switches the slot to its filled look and hides the star widget; the equipment branch of
        /// SetData may show it again afterwards.
        /// </summary>
        private void ShowIcon(IconType type)
        {
            addSprite.gameObject.SetActive(false);
            frameSprite.gameObject.SetActive(true);
            levelLabel.gameObject.SetActive(true);
            levelBg.gameObject.SetActive(true);
            nameLabel.gameObject.SetActive(true);

            iconSprite.gameObject.SetActive(true);
            if (equipStar)
            {
                equipStar.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Empty look: the add marker and the default "ItemBg" frame are visible, the icon source
        /// is dropped, and icon, level, name and stars are hidden. Data is nulled, so the next
        /// click opens the add window.
        /// </summary>
        public override void Clear()
        {
            data = null;
            addSprite.gameObject.SetActive(true);
            frameSprite.gameObject.SetActive(true);
            frameSprite.spriteName = "ItemBg";
            iconSprite.Source = null;
            iconSprite.gameObject.SetActive(false);
            levelLabel.gameObject.SetActive(false);
            nameLabel.gameObject.SetActive(false);
            levelBg.gameObject.SetActive(false);
            if (equipStar)
            {
                equipStar.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Registers the root under "btn_refineaddhero" plus the index, for example
        /// "btn_refineaddhero2" for i = 2. The entry is paired with this slot's click handler, so a
        /// guide step can trigger it.
        /// </summary>
        internal void SetIndex(int i)
        {
            // 设置更新指针
            UIModelLocator.Singleton.AddUI("btn_refineaddhero" + i, new UIPointObject(ViewRoot, OnClickItemHandler, 0.2f));
        }
    }
}
