/*
 * Shows one candidate hero in the list of heroes that can be consumed for levelling, and lets the
 * player tick it as material. OnData fills in the hero's level, fate level, quality and the
 * experience it would give. It then syncs the checkbox from HeroDetailManager.testCostList by
 * uuid. Every tick goes through OnSelectHandler, which enforces MaxCostCount and passes each
 * change to the manager. The selection lives in the manager's list, and the local IsSelect flag
 * mirrors it.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;


namespace Assets.Scripts.Game.Moudles.Hero
{
    class UILevelHeroItem : UIHeroBaseItem
    {

        private UILabel levelLabel;
        private UILabel ziZhiLabel;
        private UILabel destinyLabel;
        private SimpleLabel expLabel;
        private SelectBox selectBox;
        /// <summary>
        /// Mirrors whether this hero's uuid is in the manager's working cost list. It is reset from
        /// that list on every OnData, so a reused item does not keep the previous hero's state.
        /// </summary>
        private bool IsSelect = false;
        private HeroData heroData;
        private HeroTemplate heroTemplate;

        public UILevelHeroItem()
            : base()
        {
            this.Load("Hero/UILevelHeroItem", null);
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.levelLabel = this.FindChildComponent<UILabel>("Label_Level", null);
            this.ziZhiLabel = this.FindChildComponent<UILabel>("Label_Zizhi", null);
            this.destinyLabel = this.FindChildComponent<UILabel>("Label_Destiny", null);
            this.expLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Exp", null);
            this.expLabel.Title = Lang.GetValue(MoudleName.roleProperties, "exp", new object[0]);
            this.selectBox = this.FindChildComponent<SelectBox>("SelectBox", null);
            this.selectBox.IsSelect = false;
            // Box changes go through OnSelectHandler, which can refuse a tick and turn the box
            // back off.
            this.selectBox.OnChange = this.OnSelectHandler;
            
        }
        protected override void OnData()
        {
            base.OnData();

            this.heroData = base.Data as HeroData;
            this.heroTemplate = HeroManager.Singleton.GetHeroTemplate(this.heroData.templateId);

            base.SetData(this.heroData, this.heroTemplate, false);
            this.levelLabel.text = HeroManager.Singleton.GetHeroProperty(this.heroData, Constant.RoleProperties.HERO_LEVEL).ToString();
            this.destinyLabel.text = Lang.GetValue(MoudleName.heroWindow, "textLevel", new object[] { HeroManager.Singleton.GetHeroProperty(this.heroData, Constant.RoleProperties.HERO_FATE_LEVEL) });
            ziZhiLabel.text = heroTemplate.Quality.ToString();
            expLabel.Content = HeroDetailManager.Singleton.GetHeroBeEatExp(this.heroData).ToString();

            IsSelect = HeroDetailManager.Singleton.testCostList.Contains(this.heroData.uuid);
            selectBox.IsSelect = IsSelect;
            // Registers the checkbox under a key built from the item index, for example
            // "btn_swallowhero3" for index 3. Its callback sets the box opposite to IsSelect and
            // then runs the same handler as a real click.
            UIModelLocator.Singleton.AddUI("btn_swallowhero" + ItemIndex, new UIPointObject(selectBox.gameObject, (o, e) => {
                selectBox.IsSelect = !IsSelect;
                OnSelectHandler(0);        
            }, 0.2f));

        }
        private void OnSelectHandler(int index)
        {
 
            // Refuses a new tick once the working list already holds MaxCostCount uuids. With a
            // limit of 5 and 5 listed, a sixth hero shows a tip and its box is forced off.
            // Unticking always passes, because IsSelect is true then.
            if (!IsSelect && HeroDetailManager.Singleton.testCostList.Count >= HeroDetailManager.Singleton.MaxCostCount)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "selectFiveHero", new object[] { }), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                selectBox.IsSelect = false;
                return;
            }

            // Local state flips only after the limit check, and the uuid and new state are then
            // handed to the manager, which owns the list.
            IsSelect = !IsSelect;

            HeroDetailManager.Singleton.SetTestSelectHandler(this.heroData.uuid, IsSelect);

        }
    }
}
