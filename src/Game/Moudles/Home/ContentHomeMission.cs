/*
 * Home screen panel, wrapping an existing object, that shows a localized tip and is visible only
 * while the player hero's property 603 is below 20; Refresh must be called to update that
 * visibility.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Home
{
    /// <summary>
    /// 主线任务
    /// </summary>
    class ContentHomeMission : UIWindow
    {
        TweenAlpha tweenAlpha;

        UILabel tipLabel;
        bool newBieShow;

        public ContentHomeMission(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
          
            tipLabel = this.FindChildComponent<UILabel>("Label_MissionTip");
            tweenAlpha = this.FindChildComponent<TweenAlpha>("Sprite_TipBg");

            tipLabel.text = Lang.GetValue(MoudleName.raid, "homeClickTip");
        }

        public void Refresh()
        {
            HeroData hero = Manager.HeroManager.Singleton.GetPlayerHero();
            int lv = Manager.HeroManager.Singleton.GetHeroProperty(hero, 603);
            // e.g. a value of 19 shows the panel and 20 hides it.
            newBieShow = lv < 20;
            IsActive = newBieShow;
        }
    }
}
