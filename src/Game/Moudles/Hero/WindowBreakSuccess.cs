/*
 * Plays the result screen after a hero's improve level rises, comparing HP, attack and both
 * defences before and after. OnShow hides every result element and computes each stat at the
 * previous and current improve level. After a one-second delay it loads the hero model into a
 * render texture. The model's load callback drives a staged reveal: the victory animation plays,
 * old values appear 0.5 s later, and new values and the skill appear 1 s after load. Only then is
 * the background click armed. OnClose, gated by isSkip, reopens the hero detail with freshly
 * fetched data and hides this window.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowBreakSuccess : UIWindow
    {
        private UILabel currentImproveLabel;
        private UILabel targetImproveLabel;
        private WakeSuccessItem hpItem;
        private WakeSuccessItem atkItem;
        private WakeSuccessItem phyDefItem;
        private WakeSuccessItem magicDefItem;
        private UILabel skillTitleLabel;
        private SimpleLabel skillLabel;

        private HeroData heroData;
        private UITexture bodyTexture;
        /// <summary>
        /// Removed from the render-texture manager at the start of each show and replaced by the
        /// unit that AddUnit returns.
        /// </summary>
        private UIRenderModel modelChar = null;
        private Image bgImage;

        /// <summary>
        /// Stays false until the last reveal step; OnClose ignores background clicks until then.
        /// </summary>
        private bool isSkip;
        private TweenScale titleBgScale;

        private UIEffect uiEffect1;
        private UIEffect uiEffect2;

        public WindowBreakSuccess()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            this.IsRenderUIByOnShow = true;
            this.IsDisableRenderUIByOnHide = false;
            base.OnInitComponents();

            this.currentImproveLabel = this.FindChildComponent<UILabel>("Label_CurrentImprove", null);
            this.targetImproveLabel = this.FindChildComponent<UILabel>("Label_TargetImprove", null);
            this.hpItem = new WakeSuccessItem(this.FindChild("Attr0_Hp"));
            this.atkItem = new WakeSuccessItem(this.FindChild("Attr1_Atk"));
            this.phyDefItem = new WakeSuccessItem(this.FindChild("Attr2_PhyDefense"));
            this.magicDefItem = new WakeSuccessItem(this.FindChild("Attr3_MagicDefense"));

            this.hpItem.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_HP);
            this.atkItem.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_ATK);
            this.phyDefItem.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_PHY_DEFENCE);
            this.magicDefItem.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_MAGIC_DEFENCE);

            this.skillTitleLabel = this.FindChildComponent<UILabel>("Label_Skill", null);
            this.skillLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Skill", null);

            // Everything revealed by the timed steps starts hidden, and OnShow repeats this reset
            // on every later show.
            this.currentImproveLabel.gameObject.SetActive(false);
            this.targetImproveLabel.gameObject.SetActive(false);
            this.hpItem.IsActive = this.atkItem.IsActive = this.phyDefItem.IsActive = this.magicDefItem.IsActive = false;
            this.skillLabel.IsActive = false;
            this.skillTitleLabel.gameObject.SetActive(false);

            this.titleBgScale = this.FindChildComponent<TweenScale>("Image_TitleBg", null);

            this.bgImage = this.FindChildComponent<Image>("Image_Bg");
            bodyTexture = this.FindChildComponent<UITexture>("Body", null);

            // Both effects sit under the same UIEffect node. Queue 4801 draws the second effect
            // after the first, because Unity renders higher queues later.
            this.uiEffect1 = new UIEffect(this.FindChild("UIEffect", null).transform);
            this.uiEffect2 = new UIEffect(this.FindChild("UIEffect", null).transform);

            this.uiEffect1.Load("eff_510_wjjinjiecg-hou", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            this.uiEffect2.Load("eff_510_wjjinjiecg-qian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            this.uiEffect1.SetShaderRenderQueue(4800, false);
            this.uiEffect2.SetShaderRenderQueue(4801, false);
            
        }

        protected override void OnShow()
        {
            base.OnShow();

            this.currentImproveLabel.gameObject.SetActive(false);
            this.targetImproveLabel.gameObject.SetActive(false);
            this.hpItem.IsActive = this.atkItem.IsActive = this.phyDefItem.IsActive = this.magicDefItem.IsActive = false;
            this.skillLabel.IsActive = false;
            this.skillTitleLabel.gameObject.SetActive(false);
            this.isSkip = false;
            this.heroData = HeroDetailManager.Singleton.currentHeroData;

            HeroTemplate template = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            int currentImproveLvl = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_IMPROVE_LEVEL);
            int heroLvl = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_LEVEL);


            // The stat table is indexed by improve level: entry currentImproveLvl - 1 is the
            // "before" row and entry currentImproveLvl the "after" row. At level 3, entries 2 and
            // 3 are compared. The level must therefore be at least 1 and below the table length.
            ImproveAddtionTemp currentLevel = template.ImproveAddtionProp[currentImproveLvl - 1];
            ImproveAddtionTemp targetLevel = template.ImproveAddtionProp[currentImproveLvl];

            bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(heroData);
            // Both names come from the same template name, once at each of the two improve levels.
            this.currentImproveLabel.text = HeroManager.Singleton.GetHeroName(currentImproveLvl - 1, template.Name, isPlayerHero);
            this.targetImproveLabel.text = HeroManager.Singleton.GetHeroName(currentImproveLvl, template.Name, isPlayerHero);

            // Each stat is InitX + AddtionX + LevelAddX * (heroLvl - 1), cut to int. For example,
            // InitHp 1000, AddtionHp 200 and LevelAddHp 15.5 at hero level 11 give 1000 + 200 +
            // 155 = 1355. A target row with 300 and 20 gives 1500. At hero level 1 the per-level
            // part is zero.
            double currentAdd = currentLevel.AddtionHp + currentLevel.LevelAddHp * (heroLvl - 1);
            double targetAdd = targetLevel.AddtionHp + targetLevel.LevelAddHp * (heroLvl - 1);
            this.hpItem.Current = (int)(template.InitHp + currentAdd);
            this.hpItem.Target = (int)(template.InitHp + targetAdd);

            // Attack and both defences below use the same formula with their own fields.
            currentAdd = currentLevel.AddtionAtk + currentLevel.LevelAddAtk * (heroLvl - 1);
            targetAdd = targetLevel.AddtionAtk + targetLevel.LevelAddAtk * (heroLvl - 1);
            this.atkItem.Current = (int)(template.InitAtk + currentAdd);
            this.atkItem.Target = (int)(template.InitAtk + targetAdd);

            currentAdd = currentLevel.AddtionPhyDef + currentLevel.LevelAddPhyDef * (heroLvl - 1);
            targetAdd = targetLevel.AddtionPhyDef + targetLevel.LevelAddPhyDef * (heroLvl - 1);
            this.phyDefItem.Current = (int)(template.InitPhyDef + currentAdd);
            this.phyDefItem.Target = (int)(template.InitPhyDef + targetAdd);

            currentAdd = currentLevel.AddtionMagDef + currentLevel.LevelAddMagDef * (heroLvl - 1);
            targetAdd = targetLevel.AddtionMagDef + targetLevel.LevelAddMagDef * (heroLvl - 1);
            this.magicDefItem.Current = (int)(template.InitMagDef + currentAdd);
            this.magicDefItem.Target = (int)(template.InitMagDef + targetAdd);

            Assets.Scripts.Game.Template.Skill.SkillTemplate skillTemp = HeroManager.Singleton.GetPassiveSkillTemplate(template, currentImproveLvl);
            // Without a passive skill for this level, the skill label keeps the title and text it
            // had before.
            if (skillTemp != null)
            {
                this.skillLabel.Title = skillTemp.Name;
                this.skillLabel.Content = skillTemp.Desc;
            }

            this.titleBgScale.PlayForward();

            this.bodyTexture.gameObject.SetActive(false);

            // Drops the model unit from the previous show before a new one is requested.
            UIRenderTextureManager.Instance.RemoveUnit(this.modelChar);
            string modelStr = template.Model;
            // A player hero with a worn avatar uses that avatar's model id. Otherwise, or when no
            // avatar template is found, the template model is used.
            if (isPlayerHero)
            {
                int wearAvatarId = FashionManager.Singleton.WearAvatarId;
                AvatarItemTemplate temp = ItemManager.Singleton.GetAvatarItemTemplate(wearAvatarId);
                if (temp != null)
                {
                    modelStr = temp.ModelId.ToString();
                }
            }

            // The model is requested only after 1 s, and every later step hangs off its load
            // callback, so the delays below count from when the model is ready.
            GameUtils.DelayExcute(1f, delegate()
            {
                Action<UIRenderTextureUnit> callback = delegate(UIRenderTextureUnit target)
                {
                    UIRenderModel renderModel = (UIRenderModel)target;

                    renderModel.Rot(0,1.4f);
                    bodyTexture.gameObject.SetActive(true);
                    bodyTexture.mainTexture = renderModel.texture;

                    renderModel.PlayAnim("victory");
                    // Once the victory clip's length has passed, the model returns to stand. This
                    // goes through the modelChar field, which holds the unit AddUnit returned.
                    float victoryAnimLength = renderModel.model.anim.GetAnimLength("victory");
                    DelayManager.Callback delayCallback = delegate()
                    {
                        this.modelChar.PlayAnim("stand");
                    };
                    GameUtils.DelayExcute(victoryAnimLength, delayCallback);

                    // 0.5 s after load, the before-values, row titles and skill heading show, with
                    // the new values and skill text still hidden.
                    GameUtils.DelayExcute(0.5f, delegate()
                    {
                        this.currentImproveLabel.gameObject.SetActive(true);
                        this.hpItem.IsActive = this.atkItem.IsActive = this.phyDefItem.IsActive = this.magicDefItem.IsActive = true;
                        this.hpItem.CurrentActive = this.atkItem.CurrentActive = this.phyDefItem.CurrentActive = this.magicDefItem.CurrentActive = true;
                        this.hpItem.TargetActive = this.atkItem.TargetActive = this.phyDefItem.TargetActive = this.magicDefItem.TargetActive = false;
                        this.skillTitleLabel.gameObject.SetActive(true);
                        this.skillLabel.IsActive = false;
                    });

                    // 1 s after load, the new values and skill text show. Closing becomes possible
                    // once isSkip is set and the background click is hooked.
                    GameUtils.DelayExcute(1, delegate()
                    {
                        this.targetImproveLabel.gameObject.SetActive(true);
                        this.hpItem.TargetActive = this.atkItem.TargetActive = this.phyDefItem.TargetActive = this.magicDefItem.TargetActive = true;
                        this.skillLabel.IsActive = true;
                        this.isSkip = true;

                        UIView.AddMouseClickEvent(this.bgImage.gameObject, new EventHandler<EventArgs>(this.OnClose));
                    });
                };
                // Stored so the next show can remove this unit and the stand callback can reach
                // it.
                this.modelChar = (UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(modelStr, callback,null) as UIRenderModel);

            });
        }

        private void OnClose(object sender, EventArgs e)
        {
            if (!this.isSkip)
            {
                return;
            }
            // Unhooks the background click; the next show hooks it again at its final reveal step.
            UIView.RemoveMouseClickEvent(this.bgImage.gameObject, new EventHandler<EventArgs>(this.OnClose));
            this.bodyTexture.gameObject.SetActive(false);
            // Fetches the hero again by uuid, so the detail opens with the hero manager's current
            // data instead of the object read at show time.
            HeroData heroData = HeroManager.Singleton.GetHerosById(HeroDetailManager.Singleton.currentHeroData.uuid);
            HeroDetailManager.Singleton.OpenHeroDetail(heroData, 0, 0, false, false, false);

            this.Hide();
        }
    }
}
