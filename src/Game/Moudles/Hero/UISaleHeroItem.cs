/*
 * Sale list row built on UIHeroBaseItem. OnData draws the shared card plus level, property 610,
 * quality and the silver price from HeroSaleManager, then restores the check box from the
 * manager's selection. Toggling the box reports the new state for this hero's uuid to
 * HeroSaleManager, so the selection lives in the manager rather than in the row.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UISaleHeroItem : UIHeroBaseItem
    {
        private UILabel levelLabel;
        private UILabel ziZhiLabel;
        private UILabel destinyLabel;
        private SelectBox selectBox;
        private SimpleLabel priceLabel;

        private HeroData heroData;
        private HeroTemplate heroTemplate;

        public UISaleHeroItem()
        {
            Load("Hero/UISaleHeroItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            ziZhiLabel = FindChildComponent<UILabel>("Label_Zizhi");
            destinyLabel = FindChildComponent<UILabel>("Label_Destiny");
            priceLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            // Starts unchecked until OnData loads the stored state.
            selectBox.IsSelect = false;
            selectBox.OnChange = OnSelectHero;
        }

        protected override void OnData()
        {
            base.OnData();
            heroData = Data as HeroData;
            // Data that is not HeroData leaves the row unchanged.
            if (heroData == null)
            {
                return;
            }
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            SetData(heroData, heroTemplate, false);

            levelLabel.text = HeroManager.Singleton.GetHeroProperty(heroData, 603).ToString();
            destinyLabel.text = Lang.GetValue(MoudleName.heroWindow, "textLevel", HeroManager.Singleton.GetHeroProperty(heroData, 610));
            ziZhiLabel.text = heroTemplate.Quality.ToString();
            priceLabel.Content = HeroSaleManager.Singleton.GetHeroSilver(heroData.uuid).ToString();

            selectBox.IsSelect = HeroSaleManager.Singleton.IsBeSelect(heroData.uuid);
        }

        private void OnSelectHero(int index)
        {
            // Uses the heroData stored by OnData and the box's current IsSelect, so it relies on
            // OnData having run with a hero.
            HeroSaleManager.Singleton.SelectHero(heroData.uuid, selectBox.IsSelect);
        }
    }
}
