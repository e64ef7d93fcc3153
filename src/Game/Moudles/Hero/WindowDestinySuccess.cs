/*
 * Shows the result screen after a hero gains a destiny level. It reads the current hero from
 * HeroDetailManager and fills four attribute rows with the old and new percentage bonus. It fills
 * two skill rows with the old and new skill names, then loads the hero's model into a render
 * texture. Rows and labels start hidden and are revealed on timers once the model is ready.
 * Clicking the background returns to the hero detail view, but only after the last reveal step has
 * set isSkip.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
namespace Assets.Scripts.Game.Moudles.Hero
{
    using System;
    using UnityEngine;
    internal class WindowDestinySuccess : UIWindow
    {
        /// <summary>
        /// Full-window background that becomes the click target for closing once the reveal
        /// sequence has finished.
        /// </summary>
        private Image bgImage;

        private UILabel currentImproveLabel;

        private UILabel targetImproveLabel;

        /// <summary>
        /// Six result rows: four percentage rows that share one current and one target value, and
        /// two skill rows that show skill names; all are hidden until the delayed reveal in OnShow.
        /// </summary>
        private WakeSuccessItem hpItem;

        private WakeSuccessItem atkItem;

        private WakeSuccessItem phyDefItem;

        private WakeSuccessItem magicDefItem;

        private WakeSuccessItem bigSkillItem;

        private WakeSuccessItem combineSkillItem;

        /// <summary>
        /// Hero on display, taken again from HeroDetailManager at every show.
        /// </summary>
        private HeroData heroData;

        private UITexture bodyTexture;

        /// <summary>
        /// Render-texture model from the latest show; it is removed from UIRenderTextureManager at
        /// the start of the next show, before a new one is added.
        /// </summary>
        private UIRenderModel modelChar;

        private TweenScale titleBgScale;

        /// <summary>
        /// Gate for OnClose: it is false from the start of each show until the final reveal step,
        /// and OnClose returns without doing anything while it is false.
        /// </summary>
        private bool isSkip;

        private UIEffect uiEffect1;

        private UIEffect uiEffect2;

        public WindowDestinySuccess()
            : base()
        {
            return;
        }

        protected override void OnInitComponents()
        {
            // Both render flags are set before base.OnInitComponents runs; this window keeps its
            // render UI enabled when hidden.
            this.IsRenderUIByOnShow = true;
            this.IsDisableRenderUIByOnHide = false;
            base.OnInitComponents();
            this.currentImproveLabel = this.FindChildComponent<UILabel>("Label_CurrentImprove");
            this.targetImproveLabel = this.FindChildComponent<UILabel>("Label_TargetImprove");
            this.hpItem = new WakeSuccessItem(this.FindChild("Attr0_Hp", null));
            this.atkItem = new WakeSuccessItem(this.FindChild("Attr1_Atk", null));
            this.phyDefItem = new WakeSuccessItem(this.FindChild("Attr2_PhyDefense", null));
            this.magicDefItem = new WakeSuccessItem(this.FindChild("Attr3_MagicDefense", null));
            this.bigSkillItem = new WakeSuccessItem(this.FindChild("Attr4_BigSkill", null));
            this.combineSkillItem = new WakeSuccessItem(this.FindChild("Attr5_CombineSkill", null));
            // Only the four percentage rows receive titles here; the two skill rows are given no
            // title in this code.
            this.hpItem.Title = PropertiesType.GetNameByKey(0x12d);
            this.atkItem.Title = PropertiesType.GetNameByKey(0x12e);
            this.phyDefItem.Title = PropertiesType.GetNameByKey(0x130);
            this.magicDefItem.Title = PropertiesType.GetNameByKey(0x132);

            // Everything starts hidden at init; OnShow repeats the same reset because the window
            // is reused across shows.
            this.currentImproveLabel.gameObject.SetActive(false);
            this.targetImproveLabel.gameObject.SetActive(false);
            this.hpItem.IsActive = this.atkItem.IsActive = this.phyDefItem.IsActive = this.magicDefItem.IsActive = false;
            this.bigSkillItem.IsActive = this.combineSkillItem.IsActive = false;

            this.bodyTexture = FindChildComponent<UITexture>("Body");
            this.bgImage = FindChildComponent<Image>("Image_Bg");
            this.titleBgScale = FindChildComponent<TweenScale>("Image_TitleBg");
            this.isSkip = false;

            // Both effects are built on the same UIEffect child, so they share one position and
            // differ only in the effect loaded and the render queue.
            this.uiEffect1 = new UIEffect(FindChild("UIEffect", null).transform);
            this.uiEffect2 = new UIEffect(FindChild("UIEffect", null).transform);
            this.uiEffect1.Load("eff_510_wjjinjiecg-hou", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            this.uiEffect2.Load("eff_510_wjjinjiecg-qian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            // uiEffect2 gets the higher queue value, so under Unity's render queue order it draws
            // after, and therefore over, uiEffect1.
            this.uiEffect1.SetShaderRenderQueue(4800, false);
            this.uiEffect2.SetShaderRenderQueue(4801, false);
            return;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Reset from the previous show: clear the old model texture, hide the rows and labels,
            // and close the click gate, so nothing stale appears before the new model is ready.
            this.bodyTexture.mainTexture = null;
            this.currentImproveLabel.gameObject.SetActive(false);
            this.targetImproveLabel.gameObject.SetActive(false);
            this.hpItem.IsActive = this.atkItem.IsActive = this.phyDefItem.IsActive = this.magicDefItem.IsActive = false;
            this.bigSkillItem.IsActive = this.combineSkillItem.IsActive = false;
            this.isSkip = false;

            this.heroData = HeroDetailManager.Singleton.currentHeroData;
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(this.heroData.templateId);
            // Property 610 is read as the level just reached; the labels then show the change from
            // wakeLevel - 1 to wakeLevel.
            int wakeLevel = HeroManager.Singleton.GetHeroProperty(this.heroData, 610);
            HeroConfigTemplate config = HeroManager.Singleton.GetHeroConfigTemplate;

            this.currentImproveLabel.text = Lang.GetValue(MoudleName.heroWindow, "destinyLevel", wakeLevel - 1);
            this.targetImproveLabel.text = Lang.GetValue(MoudleName.heroWindow, "destinyLevel", wakeLevel);

            // The bonus grows linearly with level: with wakeLevel 3 and FatePercent 5, current is
            // (3-2)*5 = 5, giving "+5%", and target is (3-1)*5 = 10, giving "+10%".
            double current = (wakeLevel - 2) * config.FatePercent;
            this.hpItem.Current = string.Format("+{0}%", current);
            this.atkItem.Current = string.Format("+{0}%", current);
            this.phyDefItem.Current = string.Format("+{0}%", current);
            this.magicDefItem.Current = string.Format("+{0}%", current);

            double target = (wakeLevel - 1) * config.FatePercent;
            this.hpItem.Target = string.Format("+{0}%", target);
            this.atkItem.Target = string.Format("+{0}%", target);
            this.phyDefItem.Target = string.Format("+{0}%", target);
            this.magicDefItem.Target = string.Format("+{0}%", target);

            Template.Skill.SkillTemplate beforeBigSkill = null; 
            Template.Skill.SkillTemplate afterBigSkill = null;

            // Skill rows use entries wakeLevel - 2 and wakeLevel - 1 of the id list; for example,
            // with 5 ids and wakeLevel 3 the test 5 > 2 passes and ids[1] and ids[2] are looked
            // up. A shorter list leaves both null, and the row stays hidden.
            if (heroTemplate.FateSkillIds.Count > wakeLevel - 1)
            {
                beforeBigSkill = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateSkillIds[wakeLevel - 2]);
                afterBigSkill = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateSkillIds[wakeLevel - 1]);
            }

            // Only the "before" skill is tested; isBigSkill is captured by the reveal closures
            // below to decide whether the row appears.
            bool isBigSkill = beforeBigSkill != null;
            if (beforeBigSkill != null)
            {
                this.bigSkillItem.Current = beforeBigSkill.Name;
                this.bigSkillItem.Target = afterBigSkill.Name;
            }

            // The two locals are reused for the combine-skill pair, so they must be cleared here;
            // otherwise, when no combine pair is found, isCombineSkill would still be true from
            // the big-skill result.
            beforeBigSkill = null;
            afterBigSkill = null;

            if (heroTemplate.FateCombinSkillIds.Count > wakeLevel - 1)
            {
                beforeBigSkill = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateCombinSkillIds[wakeLevel - 2]);
                afterBigSkill = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateCombinSkillIds[wakeLevel - 1]);
            }

            bool isCombineSkill = beforeBigSkill != null;
            if (beforeBigSkill != null)
            {
                this.combineSkillItem.Current = beforeBigSkill.Name;
                this.combineSkillItem.Target = afterBigSkill.Name;
            }

            // The title background tween starts at once, ahead of the one-second model delay.
            this.titleBgScale.PlayForward();

            // Drop the model from the previous show before a new one is created.
            UIRenderTextureManager.Instance.RemoveUnit(this.modelChar);

            string modelStr = heroTemplate.Model;
            // For the player's own hero, the worn fashion avatar's model is used when ItemManager
            // returns a template for it; otherwise the hero template's model string is kept.
            if (HeroManager.Singleton.IsPlayerHero(this.heroData))
            {
                int wearAvatar = FashionManager.Singleton.WearAvatarId;
                Template.item.AvatarItemTemplate avatarItem = ItemManager.Singleton.GetAvatarItemTemplate(wearAvatar);
                if (avatarItem != null)
                {
                    modelStr = avatarItem.ModelId.ToString();
                }
            }
            // The model is requested one second after show. Its callback binds the unit's texture
            // to Body, plays the victory animation, and schedules the staged reveal from inside
            // the callback.
            GameUtils.DelayExcute(1f, () =>
                this.modelChar = UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(modelStr, delegate(UIRenderTextureUnit unit)
                {
                    UIRenderModel renderModel = (UIRenderModel)unit;
                    renderModel.Rot(0, 1.4f);
                    this.bodyTexture.gameObject.SetActive(true);
                    this.bodyTexture.mainTexture = renderModel.texture;
                    renderModel.PlayAnim("victory");
                    float animLength = renderModel.model.anim.GetAnimLength("victory");
                    // Return to the stand animation once victory has played for its full length.
                    DelayManager.Callback backIdel = () =>
                    {
                        this.modelChar.PlayAnim("stand");
                    };
                    GameUtils.DelayExcute(animLength, backIdel);
                    // First stage at 0.5 s: show the current-level label and every row's current
                    // column, but keep every target column off, including those of the skill rows.
                    GameUtils.DelayExcute(0.5f, () =>
                    {
                        this.currentImproveLabel.gameObject.SetActive(true);
                        this.hpItem.IsActive = this.atkItem.IsActive = this.phyDefItem.IsActive = this.magicDefItem.IsActive = true;
                        this.hpItem.CurrentActive = this.atkItem.CurrentActive = this.phyDefItem.CurrentActive = this.magicDefItem.CurrentActive = true;
                        this.hpItem.TargetActive = this.atkItem.TargetActive = this.phyDefItem.TargetActive = this.magicDefItem.TargetActive = false;
                        this.bigSkillItem.TargetActive = isBigSkill;
                        this.bigSkillItem.CurrentActive = this.bigSkillItem.IsActive = isBigSkill;
                        this.combineSkillItem.CurrentActive = this.combineSkillItem.IsActive = isCombineSkill;
                        this.bigSkillItem.TargetActive = false;
                        this.combineSkillItem.TargetActive = false;
                    });

                    // Second stage at 1 s: show the target label and columns, apply the skill-row
                    // flags, and only then open isSkip and register the background click.
                    GameUtils.DelayExcute(1f, () =>
                    {
                        this.targetImproveLabel.gameObject.SetActive(true);
                        this.hpItem.TargetActive = this.atkItem.TargetActive = this.phyDefItem.TargetActive = this.magicDefItem.TargetActive = true;
                        this.bigSkillItem.TargetActive = isBigSkill;
                        this.combineSkillItem.TargetActive = isCombineSkill;
                        this.isSkip = true;
                        UIView.AddMouseClickEvent(this.bgImage.gameObject, this.OnClose);
                    });
                }));
            return;
        }

        /// <summary>
        /// Unregistering the click pairs with the registration made in the last reveal stage. The
        /// hero is looked up again by uuid, so the detail view gets the record HeroManager holds
        /// now rather than the cached heroData.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            if (!this.isSkip) return;
            UIView.RemoveMouseClickEvent(this.bgImage.gameObject, this.OnClose);
            HeroData cur = HeroManager.Singleton.GetHerosById(HeroDetailManager.Singleton.currentHeroData.uuid);
            HeroDetailManager.Singleton.OpenHeroDetail(cur, 0, 4, false, false, false);
            this.Hide();
            // Cleared after hiding, so the old model texture is not held while the window is
            // closed.
            this.bodyTexture.mainTexture = null;
            return;
        }
    }
}
