/*
 * Fills the enhancement section of the fashion detail panel. One row shows the current enhance
 * level against a cap, and four rows show attribute values for that level. The cap is twice the
 * player hero's level, clamped to the number of enhance entries for the avatar in
 * FashionManager.enhanceDicts. Attribute values come from FashionManager for the current level and
 * are forced to 0 when the item isn't owned, so an unowned fashion still lists the names but shows
 * 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class FashionUpAttribute : HeroBaseAttribute
    {
        private UISelfAttrItem levelItem;
        private UISelfAttrItem hpItem;
        private UISelfAttrItem attackItem;
        private UISelfAttrItem phyItem;
        private UISelfAttrItem magicItem;

        public FashionUpAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel.text = Lang.GetValue(MoudleName.fashion, "upAttrTitle");

            levelItem = new UISelfAttrItem(FindChild("SelfAttr_Level"));
            hpItem = new UISelfAttrItem(FindChild("SelfAttr_Hp"));
            attackItem = new UISelfAttrItem(FindChild("SelfAttr_Attack"));
            phyItem = new UISelfAttrItem(FindChild("SelfAttr_PhyDefense"));
            magicItem = new UISelfAttrItem(FindChild("SelfAttr_MagicDefense"));
        }

        public void SetData(AvatarItemTemplate avatarItemTemplate, CommonItemData commontItemData)
        {
            // Unowned items are treated as level 1, both for the level text and for the attribute
            // lookup.
            int m_Level = commontItemData == null ? 1 : commontItemData.level;

            HeroData m_heroData = HeroManager.Singleton.GetPlayerHero();
            // The avatar id is looked up directly in enhanceDicts, so the id needs an entry there.
            int maxLevel = FashionManager.Singleton.enhanceDicts[avatarItemTemplate.Id].Count;
            // For example, hero level 20 gives a cap of 40. With 30 enhance entries the cap is
            // clamped to 30, and the row reads something like "12/30".
            int breakLevel = HeroManager.Singleton.GetHeroProperty(m_heroData, RoleProperties.HERO_LEVEL) * 2;

            if (breakLevel > maxLevel)
            {
                breakLevel = maxLevel;
            }
            levelItem.Name = Lang.GetValue(MoudleName.equipWindow, "upTitle");
            levelItem.Value = string.Format("{0}/{1}", m_Level, breakLevel);

            Dictionary<int, double> dictionary = FashionManager.Singleton.GetAvatatLevelAttrs(m_Level, avatarItemTemplate.Id);

            // The same four keys name each row and select its value from the dictionary.
            hpItem.Name = PropertiesType.GetNameByKey(301);
            attackItem.Name = PropertiesType.GetNameByKey(302);
            phyItem.Name = PropertiesType.GetNameByKey(304);
            magicItem.Name = PropertiesType.GetNameByKey(306);

            // A key missing from the level's attribute dictionary shows as 0. The value is also
            // forced to 0 when there is no owned item data.
            double value = dictionary.ContainsKey(301) ? dictionary[301] : 0;
            hpItem.Value = commontItemData == null ? 0 : value;

            value = dictionary.ContainsKey(302) ? dictionary[302] : 0;
            attackItem.Value = commontItemData == null ? 0 : value;

            value = dictionary.ContainsKey(304) ? dictionary[304] : 0;
            phyItem.Value = commontItemData == null ? 0 : value;

            value = dictionary.ContainsKey(306) ? dictionary[306] : 0;
            magicItem.Value = commontItemData == null ? 0 : value;
        }
    }
}
