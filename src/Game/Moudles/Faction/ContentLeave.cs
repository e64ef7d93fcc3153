/*
 * Shows a leave record through a SimpleLabel. Its content is a fixed localized phrase set at init,
 * and its title is the leaving member's name, coloured by the star of the hero template given in
 * the record.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ContentLeave : UIWindow
    {
        private SimpleLabel labelDesc;

        public ContentLeave(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            labelDesc = FindChildComponent<SimpleLabel>("SimpleLabel_desc");
            labelDesc.Content = Lang.GetValue(MoudleName.faction, "itemLeave");
        }

        public void SetData(List<string> recordParams)
        {
            // Two entries are needed: [0] the name and [1] the hero template id. A missing
            // template gives star 0.
            if (recordParams != null && recordParams.Count > 1)
            {
                //名字１
                int star = 0;
                var heroTemplate = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
                if (heroTemplate != null)
                {
                    star = heroTemplate.Star;
                }

                labelDesc.Title = ColorType.GetColorByStar(star, recordParams[0], true);
            }
        }
    }
}
