/*
 * Shows a hero's awakening level. The title, level title and tip text are set once at init, and
 * SetData fills the level content from property 612. A nonzero value looks up the awake template,
 * then its base template by AwakeBaseId, and formats that base's AwakeStar and AwakeLevel.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroWakeLevelAttribute : HeroBaseAttribute
    {
        private SimpleLabel wakeLeveLabel;
        private UILabel tipLabel;

        public HeroWakeLevelAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeTitle");
            wakeLeveLabel = FindChildComponent<SimpleLabel>("SimpleLabel_WakeLevel");
            tipLabel  = FindChildComponent<UILabel>("Label_WakeTip");
            tipLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeTip");
            wakeLeveLabel.Title= Lang.GetValue(MoudleName.heroWindow, "wakeLevelTitle");
        }

        public void SetData(HeroData heroData)
        {
            int awakeLv = HeroManager.Singleton.GetHeroProperty(heroData, 612);
            // A value of 0 skips the lookup and leaves the content as it was.
            if (awakeLv != 0)
            {
                var awake = HeroAwakeManager.Singleton.GetHeroAwakeTemplate(awakeLv);
                var awakBase = HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(awake.AwakeBaseId);
                wakeLeveLabel.Content = Lang.GetValue(MoudleName.heroWindow, "heroWakeStarLevel", awakBase.AwakeStar, awakBase.AwakeLevel);
            }
            
        }
    }
}
