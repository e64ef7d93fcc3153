/*
 * Attribute panel that lists a hero's fetter entries, one UICombineItem per fetter id in the hero
 * template. Each entry is marked active or not from a bitmask hero property. Items are pooled:
 * reused when available, created when needed, and surplus ones hidden. When no entry is shown, the
 * whole panel is deactivated.
 */
using System.Collections.Generic;

using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroCombineAttribute : HeroBaseAttribute
    {
        private List<UICombineItem> itemList = new List<UICombineItem>();

        public HeroCombineAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "combineTitle");
        }

        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            int index = 0;
            //复合条件激活
            int actived = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_FETTERS);
            //第几个属性值
            int j = 1;
            foreach (int id in heroTemplate.Fetters)
            {
                // j is the bit for the current position: 1, 2, 4, 8 and so on; for example, with
                // actived 5 (binary 101) the first and third entries are shown as active and the
                // second is not.
                j = index == 0 ? 1 : j << 1;
                //第j位属性值，满足条件
                bool isShow = (j & actived) != 0;
                var template = HeroManager.Singleton.GetHeroFettersTemplate(id);
                // A missing template stops the loop, so later ids are not shown; if it is the
                // first id, the panel ends up hidden.
                if (template == null) break;

                UICombineItem item;
                if (index >= itemList.Count)
                {
                    item = new UICombineItem();
                    item.Show(childTable.transform);
                    itemList.Add(item);
                }
                else
                {
                    item = itemList[index];
                    item.IsActive = true;
                }

                item.SetData(template, isShow);
                index++;
            }

            // No entry was shown, so the panel is hidden and Refresh is skipped.
            if (index == 0)
            {
                IsActive = false;
                return;
            }

            for (; index < itemList.Count; index++)
            {
                UICombineItem item = itemList[index];
                item.IsActive = false;
            }

            // Repositioning the table triggers the base OnReposition hook, which resizes the
            // backgrounds.
            Refresh();
        }
    }
}
