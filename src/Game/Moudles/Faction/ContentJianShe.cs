/*
 * Formats a construction record as one label line: the coloured name, a localized cost phrase with
 * the spent amount and currency name, then a localized gain phrase filled with two further
 * parameters.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ContentJianShe : UIWindow
    {
        private UILabel infoLabel;

        private string infoStr;

        public ContentJianShe(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            infoLabel = FindChildComponent<UILabel>("InfoLabel");
        }

        public void SetData(List<string> recordParams)
        {
            // Six entries are required: [0] name, [1] hero template id for the colour, [2] cost
            // amount as text, [3] currency type number, and [4] and [5] the arguments of the gain
            // phrase.
            if (recordParams != null && recordParams.Count > 5)
            {
                int star = 0;
                //名称的颜色
                var heroTemplate = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
                if (heroTemplate != null)
                {
                    star = heroTemplate.Star;
                }

                infoStr = ColorType.GetColorByStar(star, recordParams[0], true);

                //消费3000金币，获得100点建设度和1000点军团个人贡献
                infoStr += Lang.GetValue(MoudleName.faction, "itemCost");
                infoStr += recordParams[2];
                // [3] is parsed and cast to the currency enum before the name lookup; a
                // non-numeric string makes int.Parse throw.
                infoStr += RewardManager.Instance.GetCurrencyName((RewardConstent.CurrencyRewardType)int.Parse(recordParams[3]));

                infoStr += Lang.GetValue(MoudleName.faction, "itemGet", recordParams[4], recordParams[5]);

            }

            infoLabel.text = infoStr;
        }
    }
}
