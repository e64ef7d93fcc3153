/*
 * Shows one hero fragment entry: the hero drawn from its template, the owned fragment count
 * against the count needed to compose, and either a compose button or a button leading to where
 * fragments are obtained. OnInitComponents wires the three click handlers once. OnData fills the
 * view from a HeroSpiritInfoData and its HeroTemplate, and the handlers then read the fields
 * OnData stored. A badge marks heroes already placed in a formation or held as partners.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Bag;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UISoulItem : UIHeroBaseItem
    {
        private SimpleLabel countLevel;
        private SimpleButton fireBtn;
        private SimpleButton getBtn;
        /// <summary>
        /// Set by OnData; it is null when the bound data is not a HeroSpiritInfoData, and
        /// OnClickDetail checks for that.
        /// </summary>
        private HeroSpiritInfoData heroSpiritData;
        private HeroTemplate heroTemplate;
        private UISprite formationSprite;

        public UISoulItem()
            : base()
        {
            this.Load("Hero/UISoulItem", null);
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.countLevel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Count", null);
            this.fireBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Fire", null);
            this.getBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Get", null);
            this.formationSprite = this.FindChildComponent<UISprite>("Sprite_Formation", null);

            this.countLevel.Title = Lang.GetValue(MoudleName.heroWindow, "fragCount", new object[0]);
            this.fireBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnFire", new object[0]);
            this.getBtn.Label = Lang.GetValue(MoudleName.common, "btnGetWay", new object[0]);

            UIView.AddMouseClickEvent(this.fireBtn.gameObject, new EventHandler<EventArgs>(this.OnFire));
            UIView.AddMouseClickEvent(this.getBtn.gameObject, new EventHandler<EventArgs>(this.OnGetChip));
            // Clicking anywhere on the item root opens the hero detail; the two buttons have their
            // own handlers.
            UIView.AddMouseClickEvent(this.ViewRoot, new EventHandler<EventArgs>(this.OnClickDetail));
        }

        protected override void OnData()
        {
            base.OnData();

            this.heroSpiritData = base.Data as HeroSpiritInfoData;
            // Returns early on the wrong data type or an unknown template, leaving the labels and
            // buttons as the previous data left them.
            if (this.heroSpiritData == null)
            {
                return;
            }
            this.heroTemplate = HeroManager.Singleton.GetHeroTemplate(this.heroSpiritData.templateId);
            if (this.heroTemplate == null)
            {
                return;
            }
            // No hero instance is passed, only the template, with the third flag set to true.
            base.SetData(null, this.heroTemplate, true);
            // Renders as owned/required; for example, 30 owned of 50 needed shows "30/50".
            this.countLevel.Content = string.Concat(new object[]
			{
				this.heroSpiritData.count,
				"/",
				this.heroTemplate.ComposeCount
			});
            // Composing needs both enough fragments and a template that allows it. At 50/50 with
            // CanCompose true the compose button shows; at 30/50, or with CanCompose false, the
            // obtain-way button shows instead. Exactly one of the two is active.
            bool canCompose = this.heroSpiritData.count >= this.heroTemplate.ComposeCount && this.heroTemplate.CanCompose;
            this.fireBtn.IsActive = canCompose;
            this.getBtn.IsActive = !canCompose;

            bool hasFormation = HeroManager.Singleton.HasFormationByTempId(this.heroSpiritData.templateId);
            bool hasPatner = HeroManager.Singleton.HasPartnerByTempId(this.heroSpiritData.templateId);
            // The badge shows if either check holds. When the hero is both in a formation and a
            // partner, the partner sprite wins. MakePixelPerfect resizes the sprite to its new
            // image.
            this.formationSprite.gameObject.SetActive(hasFormation || hasPatner);
            this.formationSprite.spriteName = hasPatner ? "text_partner" : "text_yszh";
            this.formationSprite.MakePixelPerfect();
        }

        private void OnFire(object sender, EventArgs e)
        {
            // When the hero bag is full, no compose request is sent and the bag-full handler runs
            // instead.
            if (HeroManager.Singleton.HasBagFull)
            {
                BagFullHandler.BagCheckSize(4);
                return;
            }
            HeroCGMessage.CG_HERO_COMPOSE(this.heroSpiritData.templateId);
        }

        private void OnGetChip(object sender, EventArgs e)
        {
            // Opens the obtain-way window for this hero's fragments, keyed by the template id.
            WindowFromWay.ShowFromWay(RewardConstent.RewardType.HeroFragmet, this.heroTemplate.Id, 0);
        }
        private void OnClickDetail(object sender, EventArgs e)
        {
            if (this.heroSpiritData == null)
            {
                return;
            }
            // Opens the detail by template id alone, with no hero instance.
            HeroDetailManager.Singleton.OpenHeroDetail(null, this.heroSpiritData.templateId, 0, false, false, true);
        }
    }
}
