/*
 * Slot showing one requirement of a fetter entry: a hero (type 1), an equipment item (type 2) or a
 * treasure (type 3). Each slot has an icon, a name, and a frame and name color chosen by star.
 * SetData stores the type and id, which the click handler later uses to open the from-way window
 * as a hero reward for type 1 or an item reward for types 2 and 3. The whole slot is grayed out
 * when the requirement is not met.
 */
using System;

using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UINeedHeroItem : UIView
    {
        private UISprite bgSprite;
        private Image iconImage;
        private UILabel nameLabel;
        private UIPlus namePlus;

        /// <summary>
        /// Type and id saved by SetData for the click handler.
        /// </summary>
        private int currentType;
        private int tempId;

        public UINeedHeroItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            iconImage = FindChildComponent<Image>("Image_Icon");
            nameLabel = FindChildComponent<UILabel>("Label_HeroName");
            namePlus = nameLabel.GetComponent<UIPlus>();
            bgSprite = FindChildComponent<UISprite>("Sprite_Frame");

            AddMouseClickEvent(iconImage.gameObject, onClickHandler);
        }

        private void onClickHandler(object sender, EventArgs e)
        {
            // Any type other than 1, 2 or 3 does nothing on click.
            switch (currentType)
            {
                case 1:
                    WindowFromWay.ShowFromWay(RewardConstent.RewardType.Hero, tempId, 0);
                    break;
                case 2:
                case 3:
                    WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, tempId, 0);
                    break;
            }
        }

        public void SetData(int fettersType, int templeId, bool isShow)
        {
            // star stays 0 for an unknown type or a missing equipment or treasure template; the
            // frame and name color are then chosen for star 0, while the icon and name keep their
            // previous values.
            int star = 0;
            currentType = fettersType;
            tempId = templeId;
            switch (fettersType)
            {
                case 1: //英雄
                    var heroTemplate = HeroManager.Singleton.GetHeroTemplate(templeId);
                    iconImage.Source = ResourcePath.GetCharHead(heroTemplate.Icon.ToString());
                    nameLabel.text = heroTemplate.Name;
                    star = heroTemplate.Star;
                    break;
                case 2: //神兵
                    var equipTemplate = ItemManager.Singleton.GetEquipItemTemplateById(templeId);
                    if (equipTemplate == null)
                        break;
                    iconImage.Source = ResourcePath.GetItemImage(equipTemplate.IconId.ToString());
                    nameLabel.text = equipTemplate.Name;
                    star = equipTemplate.Star;
                    break;
                case 3: //宝物
                    var treasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(templeId);
                    if (treasureTemplate == null)
                        break;
                    iconImage.Source = ResourcePath.GetItemImage(treasureTemplate.IconId.ToString());
                    nameLabel.text = treasureTemplate.Name;
                    star = treasureTemplate.Star;
                    break;
            }

            // Grays the whole slot when the requirement is not met; the name then also turns gray
            // instead of the star color.
            StyleManager.Singleton.SetObjectGray(ViewRoot, !isShow);
            if (namePlus != null)
                namePlus.Color = isShow ? ColorType.GetColorByStar(star) : CSS.Styles.STYLE_GRAY_Label;
            // The frame follows the star whether or not the requirement is met.
            bgSprite.spriteName = ColorType.GetFrameByStar(star);
        }
    }
}
