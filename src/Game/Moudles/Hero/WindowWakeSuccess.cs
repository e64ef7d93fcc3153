/*
 * Plays the result screen after a hero's awake step, comparing stats before and after it.
 * OnInitComponents finds the widgets, sets the four attribute titles, hides the parts that are
 * revealed in stages and loads two effects with fixed render queues. OnShow takes the current hero
 * from HeroDetailManager, resets everything to hidden, fills the labels, stat pairs and talent
 * text, and after a 1 s delay requests a render model. Once the model is ready it plays "victory"
 * and then "stand"; the current values appear 0.5 s later and the target values 1 s later. Only
 * after that last step sets isSkip and registers the background click does OnClose reopen the hero
 * detail and hide the window.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowWakeSuccess : UIWindow
    {
        //窗口信息
        HeroStar heroStar;

        UILabel currentImproveLabel;
        UILabel targetImproveLabel;

        //突破效果
        WakeSuccessItem hpItem;
        WakeSuccessItem atkItem;
        WakeSuccessItem phyDefItem;
        WakeSuccessItem magicDefItem;

        //技能描述
        UILabel skillTitleLabel;
        SimpleLabel skillLabel;

        /// <summary>
        /// Set from HeroDetailManager.currentHeroData at the start of each OnShow.
        /// </summary>
        Message.Data.HeroData heroData;

        UITexture bodyTexture;
        /// <summary>
        /// The render unit from the last OnShow; it is removed at the start of the next OnShow
        /// before a new one is requested.
        /// </summary>
        UIRenderModel modelChar;

        Image bgImage;
        /// <summary>
        /// Stays false until the final reveal step runs, and OnClose returns early while it is
        /// false.
        /// </summary>
        bool isSkip;

        //动画效果
        TweenScale titleBgScale;

        UIEffect uiEffect1;

        UIEffect uiEffect2;

        public WindowWakeSuccess()
            : base()
        {
        }

        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;
            base.OnInitComponents();
            heroStar = this.FindChildComponent<HeroStar>("HeroStar_Wake");

            currentImproveLabel = this.FindChildComponent<UILabel>("Label_CurrentImprove");
            targetImproveLabel = this.FindChildComponent<UILabel>("Label_TargetImprove");

            hpItem = new WakeSuccessItem(FindChild("Attr0_Hp"));
            atkItem = new WakeSuccessItem(FindChild("Attr1_Atk"));
            phyDefItem = new WakeSuccessItem(FindChild("Attr2_PhyDefense"));
            magicDefItem = new WakeSuccessItem(FindChild("Attr3_MagicDefense"));

            // These title keys are the same property keys that OnShow passes to GetHeroProperty
            // for the target values.
            hpItem.Title = PropertiesType.GetNameByKey(301);
            atkItem.Title = PropertiesType.GetNameByKey(302);
            phyDefItem.Title = PropertiesType.GetNameByKey(304);
            magicDefItem.Title = PropertiesType.GetNameByKey(306);

            skillTitleLabel = this.FindChildComponent<UILabel>("Label_Skill");
            skillLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Skill");

            // Hidden here and again in OnShow, so each showing starts from the same hidden state.
            currentImproveLabel.gameObject.SetActive(false);
            targetImproveLabel.gameObject.SetActive(false);

            magicDefItem.IsActive = phyDefItem.IsActive = atkItem.IsActive = hpItem.IsActive = false;
            skillLabel.IsActive = false;
            skillTitleLabel.gameObject.SetActive(false);
            titleBgScale = this.FindChildComponent<TweenScale>("Image_TitleBg");

            bgImage = this.FindChildComponent<Image>("Image_Bg");
            bodyTexture = this.FindChildComponent<UITexture>("Body");

            // Both effects hang under the same UIEffect transform; queues 4800 and 4801 make the
            // second effect draw after the first.
            uiEffect1 = new UIEffect(FindChild("UIEffect").transform);
            uiEffect2 = new UIEffect(FindChild("UIEffect").transform);

            uiEffect1.Load("eff_510_wjjinjiecg-hou", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect2.Load("eff_510_wjjinjiecg-qian", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect1.SetShaderRenderQueue(4800, false);
            uiEffect2.SetShaderRenderQueue(4801, false);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Reset on every show, because a previous showing's reveal steps left these widgets
            // active.
            currentImproveLabel.gameObject.SetActive(false);
            targetImproveLabel.gameObject.SetActive(false);
            magicDefItem.IsActive = phyDefItem.IsActive = atkItem.IsActive = hpItem.IsActive = false;
            skillLabel.IsActive = false;
            skillTitleLabel.gameObject.SetActive(false);
            heroStar.gameObject.SetActive(false);

            // Blocks closing until the reveal sequence has finished.
            isSkip = false;

            heroData = HeroDetailManager.Singleton.currentHeroData;
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            // The awake id is read as hero property 612 and resolves to the base template, whose
            // AwakeStar becomes wakeStar.
            int awakeId = HeroManager.Singleton.GetHeroProperty(heroData.uuid, 612);
            Template.awake.HeroAwakeTemplate awakeTemplate = Manager.HeroAwakeManager.Singleton.GetHeroAwakeTemplate(awakeId);
            Template.awake.HeroAwakeBaseTemplate awakeBaseTemplate = Manager.HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(awakeTemplate.AwakeBaseId);

            int wakeStar = awakeBaseTemplate.AwakeStar;

            bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(heroData);
            // The before label uses star wakeStar - 1 with level 9 and the after label uses star
            // wakeStar with level 0; e.g. AwakeStar 3 gives (2, 9) and (3, 0).
            currentImproveLabel.text = string.Format("{0}{1}", HeroManager.Singleton.GetHeroName(0, heroTemplate.Name, isPlayerHero), Lang.GetValue(MoudleName.heroWindow, "heroWakeStarLevel", wakeStar - 1, 9));
            targetImproveLabel.text = string.Format("{0}{1}", HeroManager.Singleton.GetHeroName(0, heroTemplate.Name, isPlayerHero), Lang.GetValue(MoudleName.heroWindow, "heroWakeStarLevel", wakeStar, 0));

            // Current values come from the WakeBefore fields stored in HeroDetailManager, and
            // target values are the hero's properties read now.
            hpItem.Current = HeroDetailManager.Singleton.WakeBeforeHp;
            hpItem.Target = HeroManager.Singleton.GetHeroProperty(heroData.uuid, 301);

            atkItem.Current = HeroDetailManager.Singleton.WakeBeforeAtk;
            atkItem.Target = HeroManager.Singleton.GetHeroProperty(heroData.uuid, 302);

            phyDefItem.Current = HeroDetailManager.Singleton.WakeBeforePhy;
            phyDefItem.Target = HeroManager.Singleton.GetHeroProperty(heroData.uuid, 304);

            magicDefItem.Current = HeroDetailManager.Singleton.WakeBeforeMag;
            magicDefItem.Target = HeroManager.Singleton.GetHeroProperty(heroData.uuid, 306);

            int talentId;
            // Returns a value used as the description argument and sets talentId through out; a
            // talentId of -1 empties both skill texts.
            int wakeId = HeroAwakeManager.Singleton.GetHeroWakeTalent(awakeId, out talentId);

            if (talentId != -1)
            {
                // The title shows talentId + 1; e.g. talentId 0 is shown as 1.
                skillLabel.Title = Lang.GetValue(MoudleName.heroWindow, "wakeChildTitle", talentId + 1);
                skillLabel.Content = Lang.GetValue(MoudleName.heroWindow, "wakeChildDesc", wakeId);
            }
            else
            {
                skillLabel.Title = string.Empty;
                skillLabel.Content = string.Empty;
            }


            titleBgScale.PlayForward();

            // Kept hidden until the model callback assigns the render texture.
            bodyTexture.gameObject.SetActive(false);

            // Drops the previous render unit before a new one is added.
            UIRenderTextureManager.Instance.RemoveUnit(modelChar);
            string modelStr = heroTemplate.Model;

            // A player hero uses the model of the worn avatar when its template is found;
            // otherwise the hero template's Model is kept.
            if (isPlayerHero)
            {
                int avatarId = FashionManager.Singleton.WearAvatarId;
                Template.item.AvatarItemTemplate avatarTemp = ItemManager.Singleton.GetAvatarItemTemplate(avatarId);

                if (avatarTemp != null)
                {
                    modelStr = avatarTemp.ModelId.ToString();
                }
            }

            // Everything below waits 1 s, and modelChar is only assigned when AddUnit returns
            // inside this delayed action.
            GameUtils.DelayExcute(1f, () =>
            {
                Action<UIRenderTextureUnit> callback = (target) =>
                {
                    UIRenderModel uiRenderModel = target as UIRenderModel;
                    uiRenderModel.Rot(0f, 1.4f);

                    bodyTexture.gameObject.SetActive(true);
                    bodyTexture.mainTexture = uiRenderModel.texture;

                    uiRenderModel.PlayAnim("victory");
                    float aniLength = uiRenderModel.model.anim.GetAnimLength("victory");
                    DelayManager.Callback finish = new DelayManager.Callback(() =>
                    {
                        // Plays "stand" on the unit held in modelChar once the "victory" clip
                        // length has passed.
                        modelChar.PlayAnim("stand");
                    });
                    GameUtils.DelayExcute(aniLength, finish);

                    // First reveal step: shows the before values, the skill title and a five-slot
                    // star row 55 wide filled to wakeStar, while the skill text stays hidden.
                    GameUtils.DelayExcute(0.5f, () =>
                    {
                        currentImproveLabel.gameObject.SetActive(true);
                        magicDefItem.IsActive = phyDefItem.IsActive = atkItem.IsActive = hpItem.IsActive = true;
                        magicDefItem.CurrentActive = phyDefItem.CurrentActive = atkItem.CurrentActive = hpItem.CurrentActive = true;
                        magicDefItem.TargetActive = phyDefItem.TargetActive = atkItem.TargetActive = hpItem.TargetActive = false;

                        skillTitleLabel.gameObject.SetActive(true);
                        skillLabel.IsActive = false;
                        heroStar.gameObject.SetActive(true);
                        heroStar.MaxCount = 5;
                        heroStar.ItemWidth = 55;
                        heroStar.Count = wakeStar;
                    });

                    // Second reveal step: shows the after values and the skill text; only here is
                    // isSkip set and the background click hooked.
                    GameUtils.DelayExcute(1f, () =>
                    {
                        targetImproveLabel.gameObject.SetActive(true);
                        magicDefItem.TargetActive = phyDefItem.TargetActive = atkItem.TargetActive = hpItem.TargetActive = true;
                        skillLabel.IsActive = true;

                        isSkip = true;
                        UIView.AddMouseClickEvent(bgImage.gameObject, OnClose);
                    });
                };

                modelChar = UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(
                    modelStr,
                    callback
                    );
            });
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnClose(object sender, EventArgs e)
        {
            // Ignores clicks that arrive before the reveal sequence has finished.
            if (isSkip == false)
            {
                return;
            }
            // Unhooked here so the next showing registers the handler exactly once.
            UIView.RemoveMouseClickEvent(bgImage.gameObject, OnClose);
            bodyTexture.gameObject.SetActive(false);

            // Fetches the hero again by uuid, so the detail view gets the stored record rather
            // than the one kept by this window.
            Message.Data.HeroData heroData = HeroManager.Singleton.GetHerosById(HeroDetailManager.Singleton.currentHeroData.uuid);
            HeroDetailManager.Singleton.OpenHeroDetail(heroData, 0, 5, false);

            Hide();
        }
    }
}
