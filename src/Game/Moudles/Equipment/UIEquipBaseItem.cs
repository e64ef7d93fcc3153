/*
 * Base list row shared by the fragment, owned, sale and select equipment rows. Subclasses load
 * their own prefab and call SetData from their OnData. SetData fills the common visuals: name,
 * type tag, quality text, icon, frame, new marker and an optional star strip. The star strip needs
 * a CommonItemData instance, so rows built only from a template never show it.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class UIEquipBaseItem : ListItem
    {
        private UISprite newSprite;
        private UIPlus nameLabel;
        private UIPlus equipTypeLabel;
        private UILabel qualityLabel;
        private Image iconImage;
        private UISprite frameSprite;
        /// <summary>
        /// Optional in the prefab. SetData tests it before use.
        /// </summary>
        private HeroStar equipStar; 

        public UIEquipBaseItem()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            newSprite = FindChildComponent<UISprite>("Sprite_NewIcon");
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            equipTypeLabel = FindChildComponent<UIPlus>("Label_EquipType");
            qualityLabel = FindChildComponent<UILabel>("Label_Quality");
            iconImage = FindChildComponent<Image>("Image_Icon");
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            equipStar = FindChildComponent<HeroStar>("EquipStar");
        }

        /// <summary>
        /// A null template returns at once and leaves whatever the row showed before. isFrag wraps
        /// the name in the common "fragText" format, and the name colour and frame both follow the
        /// template's Star.
        /// </summary>
        public void SetData(EquipItemTemplate itemTemplate, bool isFrag = false, CommonItemData itemData = null)
        {
            if (itemTemplate == null)
                return;
            nameLabel.Color = ColorType.GetColorByStar(itemTemplate.Star);
            nameLabel.Text = isFrag ? Lang.GetValue(MoudleName.common, "fragText", itemTemplate.Name) : itemTemplate.Name; 
            // The sub-type name is wrapped in 【】 brackets, for example 【Name】.
            equipTypeLabel.Text = string.Format("【{0}】", EquipType.GetEquipNameBySubType(itemTemplate.SubType));
            qualityLabel.text = Lang.GetValue(MoudleName.equipWindow, "equipStarCount", itemTemplate.Quality.ToString());
            iconImage.Source = ResourcePath.GetItemImage(itemTemplate.IconId.ToString());
            frameSprite.spriteName = ColorType.GetFrameByStar(itemTemplate.Star);
            // The new marker is hidden on every fill. Nothing here turns it back on.
            IsNew = false;
            // Stars are shown only for real item instances, and only while the service does not
            // report function 63 as closed.
            bool isOpen = itemData != null && FuncOpenManager.Instance.IsCloseFuncByService(63) == false;
            // The Unity object truth test is false for a missing or destroyed component, so
            // prefabs without EquipStar skip this block.
            if (equipStar)
            {
                equipStar.gameObject.SetActive(isOpen);
                if (isOpen)
                {
                    int star = 0;
                    int maxStar = 0;
                    EquipManager.Singleton.GetEquipStar(itemData.extraInfo, ref star, ref maxStar); 
                    maxStar = EquipManager.Singleton.GetMaxStar(itemTemplate.Id); 
                    // Both MaxCount and Count take the star value parsed from extraInfo. ItemWidth
                    // 25 and Distance 18 set the spacing of the star icons.
                    equipStar.MaxCount = equipStar.Count = star; 
                    equipStar.ItemWidth = 25; 
                    equipStar.Distance = 18; 
                }
            }
        }

        /// <summary>
        /// Write-only. It toggles the visibility of the new marker sprite.
        /// </summary>
        public bool IsNew
        {
            set
            {
                newSprite.gameObject.SetActive(value);
            }
        }
    }
}
