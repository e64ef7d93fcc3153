/*
 * Builds the suit panel of the equipment detail view: a suit name coloured by star, up to four
 * piece icons and up to three bonus rows. SetData first marks which of the suit's pieces the
 * wearing hero already has on, counting them in finishCount. The second loop uses that count to
 * decide which bonus rows are lit. OnInitComponents must run before SetData, because it fills the
 * fixed itemList and attrList slot lists from the prefab children.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    class EquipDetailSuitAttribute : HeroBaseAttribute
    {
        private UILabel suitNameLabel;
        private UIPlus namePlus;
        /// <summary>
        /// Holds the four piece slots found as ItemIcon0 to ItemIcon3. Suits with more ids than
        /// this show only their first four pieces.
        /// </summary>
        private List<EquipIconAttrItem> itemList; 
        /// <summary>
        /// Holds the three bonus rows found as SuitElement0 to SuitElement2.
        /// </summary>
        private List<EquipSuitAttrItem> attrList; 
        public EquipDetailSuitAttribute(UnityEngine.GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "suitTitle");
            suitNameLabel = FindChildComponent<UILabel>("Label_SuitName");
            namePlus = suitNameLabel.GetComponent<UIPlus>();
            itemList = new List<EquipIconAttrItem>();
            attrList = new List<EquipSuitAttrItem>();
            for (int i = 0; i < 4; i++)
            {
                EquipIconAttrItem item =  new EquipIconAttrItem(FindChild("ItemIcon" + i));
                itemList.Add(item);
            }
            for (int i = 0; i < 3; i++)
            {
                EquipSuitAttrItem item = new EquipSuitAttrItem(FindChild("SuitElement" + i));
                attrList.Add(item);
            }
        }

        /// <summary>
        /// star only colours the suit name. The worn state comes from the hero that EquipManager
        /// reports as wearing itemData.
        /// </summary>
        public void SetData(EquipSuitTemplate suitTemplate, CommonItemData itemData, int star)
        {
            suitNameLabel.text = suitTemplate.SuitName;
            namePlus.Color = ColorType.GetColorByStar(star);
            var heroData = EquipManager.Singleton.GetHeroWearEquip(itemData);
            //英雄装备信息
            var equipInfoList = EquipManager.Singleton.GetEquipInHero(heroData);
            int finishCount = 0; 
            int indexCount = 0; 
            foreach (int itemId in suitTemplate.EquipIds)
            {
                if (indexCount >= itemList.Count)
                {
                    break;
                }
                var item = itemList[indexCount];
                EquipItemTemplate itemTemplate = ItemManager.Singleton.GetEquipItemTemplateById(itemId);
                bool isFull = false;
                // A null list leaves every piece unmarked and finishCount at 0, so every bonus row
                // is drawn in the inactive style.
                if (equipInfoList != null)
                {
                    if (equipInfoList.Contains(itemId))
                    {
                        isFull = true;
                        finishCount++;
                    }
                }
                item.SetData(itemTemplate, isFull); 
                ++indexCount;
            }
            indexCount = 0; 
            foreach (List<HeroAttrPair> list in suitTemplate.SuitProps.Values)
            {
                if (indexCount >= attrList.Count)
                {
                    break;
                }
                // Row i is labelled for i + 2 pieces and lit once that many pieces are worn. With
                // finishCount 3, the rows for 2 and 3 pieces are lit and the row for 4 is greyed.
                int key = indexCount + 2;
                EquipSuitAttrItem item = attrList[indexCount]; 
                string name = Lang.GetValue(MoudleName.equipWindow, "textSuitCount", key); 
                item.SetData(name, list, key <= finishCount);
                ++indexCount;
            }
        }
    }
}
