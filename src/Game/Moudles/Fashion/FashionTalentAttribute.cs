/*
 * Fills the talent section of the fashion detail panel with one TalentSkillItem per enhance
 * template of an avatar. Row views are pooled in itemList: existing ones are reused and re-shown,
 * and new ones are created under childTable only when the list grows. Rows left over from a longer
 * earlier list are hidden rather than destroyed. Each row is marked open when the owned item's
 * level reaches the row's enhance level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    class FashionTalentAttribute : HeroBaseAttribute
    {
        /// <summary>
        /// Pool of row views kept across SetData calls; its size only grows.
        /// </summary>
        private List<TalentSkillItem> itemList = new List<TalentSkillItem>();

        public FashionTalentAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel.text = Lang.GetValue(MoudleName.fashion, "talentTitle");
        }

        public void SetData(AvatarItemTemplate avatarItemTemplate, CommonItemData commonItemData)
        {
            // With no owned item data, level 1 is assumed, so only rows with enhance level 1 or
            // below show as open.
            int level = commonItemData == null ? 1 : commonItemData.level;
            int index = 0;

            List<AvatarEnhanceTemplate> tList = FashionManager.Singleton.GetTanlentEnhanceListById(avatarItemTemplate.Id);
            foreach (AvatarEnhanceTemplate item in tList)
            {
                TalentSkillItem talentSkillItem;
                if (index >= itemList.Count)
                {
                    talentSkillItem = new TalentSkillItem();
                    talentSkillItem.Show(childTable.transform);
                    itemList.Add(talentSkillItem);
                }
                else
                {
                    talentSkillItem = itemList[index];
                    talentSkillItem.IsActive = true;
                }

                // For example, level 3 opens rows with EnhanceLevel 1 to 3 and greys out a row
                // that needs 5.
                bool isOpen = level >= item.EnhanceLevel;
                talentSkillItem.SetData(item, isOpen);
                index++;
            }

            // Hides pooled rows beyond the current count. For example, with 5 pooled rows and 3
            // templates, rows 3 and 4 are hidden.
            for (; index < itemList.Count; index++)
            {
                TalentSkillItem talentSkillItem = itemList[index];
                talentSkillItem.IsActive = false;
            }

            Refresh();
        }
    }
}
