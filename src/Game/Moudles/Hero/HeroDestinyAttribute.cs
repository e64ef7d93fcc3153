/*
 * A detail-window section for a hero's destiny level. OnInitComponents sets the title, the level
 * caption and the tip text once. SetData then writes only the hero's value for property id 610
 * into the level label.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 英雄命定信息
    /// </summary>
    class HeroDestinyAttribute : HeroBaseAttribute
    {
        private SimpleLabel destinyLeveLabel;
        private UILabel tipLabel;

        public HeroDestinyAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "destinyTitle");
            destinyLeveLabel = FindChildComponent<SimpleLabel>("SimpleLabel_DestinyLevel");
            destinyLeveLabel.Title = Lang.GetValue(MoudleName.roleProperties, "fateLevel");
            tipLabel = FindChildComponent<UILabel>("Label_DestinyTip");
            tipLabel.text = Lang.GetValue(MoudleName.heroWindow, "destinyTip");
        }

        public void SetData(HeroData heroData)
        {
            // This relies on OnInitComponents having already bound destinyLeveLabel, and on the
            // caller having checked IsCanDestiny first, as HeroDetailAttribute does.
            destinyLeveLabel.Content = HeroManager.Singleton.GetHeroProperty(heroData, 610).ToString();
        }
    }
}
