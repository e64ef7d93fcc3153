/*
 * Shows a dismissal record as one row of four labels: first name, a fixed phrase, second name, a
 * closing phrase. The phrases are set at init. SetData colours both names by hero star, then
 * shifts the labels so each begins 3 units after the previous one ends.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ContentOut : UIWindow
    {
        private UILabel desc1;
        private UILabel desc2;
        private UILabel name1;
        private UILabel name2;

        public ContentOut(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            desc1 = FindChildComponent<UILabel>("descLabel");
            desc2 = FindChildComponent<UILabel>("descLabel2");

            name1 = FindChildComponent<UILabel>("NameLabel1");
            name2 = FindChildComponent<UILabel>("NameLabel2");

            desc1.text = Lang.GetValue(MoudleName.faction, "itemOutJiang");
            desc2.text = Lang.GetValue(MoudleName.faction, "itemOut");
        }

        public void SetData(System.Collections.Generic.List<string> recordParams)
        {
            // Four entries are expected: [0] and [2] are names, and [1] and [3] are hero template
            // ids. int.Parse throws on a non-numeric id.
            if (recordParams != null && recordParams.Count > 3)
            {
                //名字１
                int star = 0;
                var heroTemplate = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
                if (heroTemplate != null)
                {
                    star = heroTemplate.Star;
                }

                name1.text = ColorType.GetColorByStar(star, recordParams[0], true);

                //名字 2
                var heroTemplate1 = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[3]));
                // With no second template, star keeps the value from the first name.
                if (heroTemplate1 != null)
                {
                    star = heroTemplate1.Star;
                }

                name2.text = ColorType.GetColorByStar(star, recordParams[2], true);

                // Layout runs left to right and each line reads the x just set. With name1 at x 10
                // and width 50, desc1 moves to 63, and name2 then follows desc1's new right edge.
                desc1.transform.localPosition = new Vector3(name1.transform.localPosition.x + name1.localSize.x + 3, desc1.transform.localPosition.y, 0);
                name2.transform.localPosition = new Vector3(desc1.transform.localPosition.x + desc1.localSize.x + 3, name2.transform.localPosition.y, 0);
                desc2.transform.localPosition = new Vector3(name2.transform.localPosition.x + name2.localSize.x + 3, desc2.transform.localPosition.y, 0);
            }
        }
    }
}
