/*
 * City panel for adding a hero. It loads its prefab and finds two titles and two drop displays.
 * SetData fills them from a city template: the hero display shows the rewards of
 * DisplayDropMingjiang and the item display those of DisplayDropTechan. The add button opens the
 * city hero selection window.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using UnityEngine;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class ContentAddHero : UIWindow
    {
        private UILabel heroTitleLabel;
        private UILabel itemTitleLabel;
        private DropInfosDisplay heroDisplay;
        private DropInfosDisplay itemDisplay;

        public ContentAddHero()
        {
            Load("LingDiGongTao/Content_AddHero");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            heroTitleLabel = this.FindChildComponent<UILabel>("Label_HeroTitle");
            itemTitleLabel = this.FindChildComponent<UILabel>("Label_ItemTitle");

            heroDisplay = new DropInfosDisplay(FindChild("HeroDisplay"), true, true, RewardStyle.Normal, 92);
            itemDisplay = new DropInfosDisplay(FindChild("ItemDisplay"), true, true, RewardStyle.Normal, 92);

            var btn = FindChild("Sprite_Add");
            AddMouseClickEvent(btn, OnAddHero);
            // Registers the same button and handler with UIModelLocator under btn_lingdiaddhero,
            // so other code can reach this button by that key.
            UIModelLocator.Singleton.AddUI("btn_lingdiaddhero", new UIPointObject(btn, OnAddHero));
        }

        private void OnAddHero(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_CITY_SELECT_HERO;
        }

        internal void SetData(LingdiInfoData lingdiInfoData, LingdiTemplate lingdiTemplate)
        {
            // Both titles are localized strings from the lingdi module, with the city name as the
            // argument.
            heroTitleLabel.text = Lang.GetValue(MoudleName.lingdi, "cityHeroTip", lingdiTemplate.Name);
            itemTitleLabel.text = Lang.GetValue(MoudleName.lingdi, "cityTechanTip", lingdiTemplate.Name);

            var templat = RewardManager.Instance.GetRewardTemplateById(lingdiTemplate.DisplayDropMingjiang);
            // Each display is cleared before it is filled, so it shows only the current city's
            // rewards.
            heroDisplay.Clear();
            heroDisplay.ShowDrops(templat.Rewards);

            templat = RewardManager.Instance.GetRewardTemplateById(lingdiTemplate.DisplayDropTechan);
            itemDisplay.Clear();
            itemDisplay.ShowDrops(templat.Rewards);
        }
    }
}
