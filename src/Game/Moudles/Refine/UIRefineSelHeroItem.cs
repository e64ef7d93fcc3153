/*
 * List row for one candidate hero; it mirrors the equipment row but works on RefineManager's
 * temporary hero list. OnData fills the base hero display, sets the level and destiny labels from
 * hero properties 603 and 610 and the quality label from the template, then takes the select state
 * from RefineManager. It also registers the select box with UIModelLocator under a key that
 * includes the row index. OnSelectHero refuses to add a hero once the temporary hero list has
 * reached the maximum.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using System;

namespace Assets.Scripts.Game.Moudles.Refine
{
    internal class UIRefineSelHeroItem : UIHeroBaseItem
    {
        private UILabel levelLabel;
        private UILabel ziZhiLabel;
        private UILabel destinyLabel;
        private SelectBox selectBox;
        private HeroData heroData;
        private HeroTemplate heroTemplate;

        private bool IsSelect;

        public UIRefineSelHeroItem()
            : base()
        {
            this.Load("Refine/UIRefineSelHeroItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            this.ziZhiLabel = this.FindChildComponent<UILabel>("Label_Zizhi");
            this.destinyLabel = this.FindChildComponent<UILabel>("Label_Destiny");
            this.selectBox = this.FindChildComponent<SelectBox>("SelectBox");
            this.selectBox.IsSelect = false;
            this.selectBox.OnChange = new Action<int>(this.OnSelectHero);
        }

        protected override void OnData()
        {
            base.OnData();
            this.heroData = this.Data as HeroData;
            this.heroData = this.Data as HeroData;
            if (this.heroData == null)
                return;
            // The template is looked up by templateId and is used both for the base display and
            // for the quality label.
            this.heroTemplate = HeroManager.Singleton.GetHeroTemplate(this.heroData.templateId);
            this.SetData(this.heroData, this.heroTemplate, false);
            this.levelLabel.text = HeroManager.Singleton.GetHeroProperty(this.heroData, 603).ToString();
            this.destinyLabel.text = HeroManager.Singleton.GetHeroProperty(this.heroData, 610).ToString();
            this.ziZhiLabel.text = this.heroTemplate.Quality.ToString();
            this.selectBox.IsSelect = HeroSaleManager.Singleton.IsBeSelect(this.heroData.uuid);
            // This is assigned after the HeroSaleManager value above, so the box ends up showing
            // RefineManager's selection state.
            this.IsSelect = RefineManager.Singleton.IsSelectedHero(this.heroData.uuid);
            this.selectBox.IsSelect = this.IsSelect;
            // The key ends with ItemIndex, so each row registers its own entry. The callback sets
            // the box to the opposite of IsSelect and then runs the same handler as a real click,
            // so the box and the flag agree once the handler flips IsSelect, or the box is
            // unticked again if the cap refuses.
            UIModelLocator.Singleton.AddUI("btn_refineselecthero" + this.ItemIndex, new UIPointObject(this.selectBox.gameObject, (o, e) =>
            {
                this.selectBox.IsSelect = !this.IsSelect;
                this.OnSelectHero(0);
            }, 0.0f, false, null, false, true));
        }

        private void OnSelectHero(int index)
        {
            // Deselecting is never blocked; adding is refused when the temporary hero count
            // already equals or exceeds GetMaxSelectCount.
            if (!this.IsSelect && RefineManager.Singleton.SelectTempHeroList.Count >= RefineManager.Singleton.GetMaxSelectCount())
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip5", RefineManager.Singleton.GetMaxSelectCount()), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
                this.selectBox.IsSelect = false;
            }
            else
            {
                this.IsSelect = !this.IsSelect;
                RefineManager.Singleton.SetSelectHeroHandler(this.heroData.uuid, this.IsSelect);
            }
        }
    }
}
