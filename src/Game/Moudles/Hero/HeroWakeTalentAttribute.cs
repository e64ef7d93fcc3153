/*
 * Lists the talents tied to an awake id, reusing the UITalentSkillItem pool pattern and its plain
 * text overload. HeroAwakeManager returns the talent values for the awake id together with an out
 * level, and rows up to that level are shown as open.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroWakeTalentAttribute : HeroBaseAttribute
    {
        private List<UITalentSkillItem> itemList = new List<UITalentSkillItem>();
        public HeroWakeTalentAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeTalentTitle");
        }

        public void SetData(HeroData heroData,int awakeId)
        {
            int index = 0;
            int level;
            var childList = HeroAwakeManager.Singleton.GetHeroWakeTalents(awakeId, out level);
           
            foreach (int value in childList)
            {
                UITalentSkillItem skillItem;

                if (index >= itemList.Count)
                {
                    skillItem = new UITalentSkillItem();
                    skillItem.Show(childTable.transform);
                    itemList.Add(skillItem);
                }
                else
                {
                    skillItem = itemList[index];
                    skillItem.IsActive = true;
                }

                // Rows at index 0 through level are open, so level 1 opens the first two rows.
                // Titles use index+1, so rows read 1, 2, 3, and each description is formatted with
                // its own value.
                bool isOpen = index <= level;
                skillItem.SetData(string.Format("[{0}]", Lang.GetValue(MoudleName.heroWindow, "wakeChildTitle", (index+1))),
                    Lang.GetValue(MoudleName.heroWindow, "wakeChildDesc", childList[index]) , isOpen);
                

                index++;
            }

            // Hide rows left over from a longer earlier list.
            for (; index < itemList.Count; index++)
            {
                UITalentSkillItem skillItem = itemList[index];
                skillItem.IsActive = false;
            }

            Refresh();
        }
    }
}
