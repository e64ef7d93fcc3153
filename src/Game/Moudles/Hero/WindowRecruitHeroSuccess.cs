/*
 * Shows the hero just recruited, taking its template id from Data. It fills in the name, country
 * icon, star sprite and attack type text, and replays a title scale tween. After a one second
 * delay it adds a rendered 3D model that plays a victory animation and then returns to stand.
 * Clicks on the background are ignored, through isSkip, until a second after the model loads. The
 * detail button closes the window at any time and opens the hero detail by template id.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowRecruitHeroSuccess : UIWindow
    {
        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;
            base.OnInitComponents();

            labelDesTitle = FindChildComponent<UILabel>("Label_DesTitle");
            labelDesTitle.text = Lang.GetValue(MoudleName.heroWindow, "desTitleLbl");
            labelHeroName = FindChildComponent<UILabel>("Label_HeroName");
            spriteHeroCountry = FindChildComponent<UISprite>("Sprite_Country");
            spriteHeroStar = FindChildComponent<UISprite>("Sprite_HeroStar");
            labelHeroType = FindChildComponent<UILabel>("Label_HeroType");

            bodyTexture = FindChildComponent<UITexture>("Body");
            bgImage = FindChildComponent<Image>("Image_Bg");
            titleBgScale = FindChildComponent<TweenScale>("Image_TitleBg");

            isSkip = false;

            uiEffect1 = new UIEffect(FindChild("UIEffect").transform);
            uiEffect2 = new UIEffect(FindChild("UIEffect").transform);
            // Both effects sit under the same UIEffect node. Render queues 4800 and 4801 make the
            // second one draw after the first.
            uiEffect1.Load("eff_510_wjjinjiecg-hou", Core.World.RenderUI.UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect2.Load("eff_510_wjjinjiecg-qian", Core.World.RenderUI.UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            uiEffect1.SetShaderRenderQueue(4800, false);
            uiEffect2.SetShaderRenderQueue(4801, false);

            AddMouseClickEvent(bgImage.gameObject, OnClose);
            AddChildMouseClickEvent("btn_Detail", OnHeroDetail);

        }

        int heroTemplateId;
        private UIEffect uiEffect1;
        private UIEffect uiEffect2;
        private UILabel labelHeroName;
        private UISprite spriteHeroCountry;
        private UISprite spriteHeroStar;
        private UILabel labelHeroType;
        private UILabel labelDesTitle;

        protected override void OnShow()
        {
            base.OnShow();

            if (Data == null)
                return;

            // Data must be the template id as a boxed int.
            heroTemplateId = (int)Data;

            bodyTexture.mainTexture = null;
            // Reset on each show, so a reopened window blocks background clicks again until its
            // new model is up.
            isSkip = false;

            HeroTemplate ht = HeroManager.Singleton.GetHeroTemplate(heroTemplateId);
            labelHeroName.text = ht.Name;
            spriteHeroCountry.spriteName = HeroManager.Singleton.GetHeroCountrySpriteName(ht.Country);
            spriteHeroStar.spriteName = ColorType.GetHeroTextColorByStar(ht.Star);
            labelHeroType.text = AttackType.GetRecruitHeroSuccessType(ht.AtkType);
            // ResetToBeginning before PlayForward replays the tween from its start on every show.
            titleBgScale.ResetToBeginning();
            titleBgScale.PlayForward();

            // Drops the model unit kept from the previous show before the delayed callback adds a
            // new one.
            UIRenderTextureManager.Instance.RemoveUnit(modelChar);

            // The model is requested one second after show; the inner callback runs once the unit
            // is ready.
            GameUtils.DelayExcute(1.0f, () =>
            {
                modelChar = UIRenderTextureManager.Instance.AddUnit<UIRenderModel>(ht.Model, (target) =>
                {
                    UIRenderModel unit = (UIRenderModel)target;
                    unit.Rot(0, 1.4f);
                    bodyTexture.gameObject.SetActive(true);
                    bodyTexture.mainTexture = unit.texture;
                    unit.PlayAnim("victory");
                    float animLen = unit.model.anim.GetAnimLength("victory");
                    var stanf = new DelayManager.Callback(() => { modelChar.PlayAnim("stand"); });
                    // Switches to the stand animation once the victory clip's length has passed.
                    GameUtils.DelayExcute(animLen, stanf);
                    // Background clicks start closing the window one second after the model
                    // appears.
                    GameUtils.DelayExcute(1.0f, () => { isSkip = true; });

                });
            });
        }

        private UIRenderModel modelChar;
        private TweenScale titleBgScale;
        private Image bgImage;
        private UITexture bodyTexture;

        private bool isSkip = false;

        void OnClose(object sender, System.EventArgs e)
        {
            if (!isSkip)
                return;

            Hide();
            bodyTexture.mainTexture = null;
        }

        void OnHeroDetail(object sender, System.EventArgs e)
        {
            Hide();
            bodyTexture.mainTexture = null;
            // Passes null as hero data, so the detail window opens from the template id alone.
            HeroDetailManager.Singleton.OpenHeroDetail(null, heroTemplateId);
        }
    }
}
