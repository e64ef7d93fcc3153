/*
 * Row for one fetter entry: it loads its prefab and wraps four fixed children named NeedHeroItem0
 * to NeedHeroItem3 as UINeedHeroItem slots. SetData fills those slots from the template's
 * parameter list and sets the entry's name and description, coloring the description green when
 * active and gray otherwise.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;

using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UICombineItem : UIView
    {
        private List<UINeedHeroItem> needList;
        private UILabel nameLabel;
        private UILabel addLabel;
        private UIPlus plus;

        public UICombineItem()
        {
            Load("Hero/UICombineItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            needList = new List<UINeedHeroItem>();
            // Exactly four slots exist, so parameters past the fourth are never shown.
            for (int i = 0; i < 4; i++)
            {
                var item = new UINeedHeroItem(FindChild("NeedHeroItem" + i));
                needList.Add(item);
            }

            nameLabel = FindChildComponent<UILabel>("Label_CombineName");
            addLabel = FindChildComponent<UILabel>("Label_AddAttr");
            // Found on the same Label_AddAttr object as addLabel; it may be null, which SetData
            // checks.
            plus = FindChildComponent<UIPlus>("Label_AddAttr");
        }

        public void SetData(Template.Hero.HeroFettersTemplate fetterTemplate, bool isShow)
        {
            var len = fetterTemplate.FettersParams == null ? 0 : fetterTemplate.FettersParams.Count;
            for (int i = 0; i < 4; i++)
            {
                UINeedHeroItem item = needList[i];
                // Slots without a parameter, or whose id is 0 or less, are hidden; for example,
                // params [101, 0, 102] show slots 0 and 2 and hide 1 and 3.
                int id = i < len ? fetterTemplate.FettersParams[i] : 0;
                if (i < len && id > 0)
                {
                    item.IsActive = true;
                    // Every slot receives the template's single FettersType, so all requirements
                    // in one entry are of the same kind.
                    item.SetData(fetterTemplate.FettersType, id, isShow);
                }
                else
                {
                    item.IsActive = false;
                }
            }

            nameLabel.text = fetterTemplate.Name;
            addLabel.text = fetterTemplate.Desc;
            if (plus != null)
                plus.Color = isShow ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_GRAY_Label;
        }

    }
}
