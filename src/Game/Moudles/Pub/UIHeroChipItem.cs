/*
 * Shows one hero-fragment entry on the RoundList wheel that WindowJiangxing builds. The item's
 * Data is a hero template id, from which it sets the head image, the star-coloured name and the
 * frame. MoveItem supplies Depth and Pos: OnDepth layers the sprites, and OnPos hides items at
 * positions 4 to 7. The window calls PlayBraekEffect and PlayMoveEffect to animate a won fragment.
 */
using System;
using System.Collections;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World.RenderUI;

namespace Assets.Scripts.Game.Moudles.Pub
{
    class UIHeroChipItem : MoveItem
    {
        private UISprite frameSprite;
        private Image headImage;
        private UILabel nameLabel;
        private Game.UI.UIPlus namePlus;
        private UIEffect uiEffect;

        private UISprite rotateSprite;


        public UIHeroChipItem()
        {
            Load("Pub/UIHeroChipItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            frameSprite = FindChildComponent<UISprite>("Sprite_Frame");
            headImage = FindChildComponent<Image>("Image_Head");
            nameLabel = FindChildComponent<UILabel>("Label_HeroName");
            namePlus = FindChildComponent<Game.UI.UIPlus>("Label_HeroName");
            // Both play methods share this one effect object, so at most one of their effects
            // shows on an item at a time.
            uiEffect = new UIEffect(FindChild("UIEffect").transform);

            rotateSprite = FindChildComponent<UISprite>("Sprite_Rotate");

        }

        protected override void OnData()
        {
            base.OnData();
            // Null Data returns before the template lookup and leaves the previous visuals in
            // place.
            if (Data == null)
            {
                return;
            }
            int templateId = (int)Data;
            Assets.Scripts.Game.Template.Hero.HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(templateId);
            headImage.Source = ResourcePath.GetPubHead(heroTemplate.Icon);
            nameLabel.text = heroTemplate.Name;
            namePlus.Color = ColorType.GetColorByStar(heroTemplate.Star);

            ScaleFactor = 1;

            // Six-star heroes get the gold ball frame, and every other star count gets the orange
            // one.
            frameSprite.spriteName = heroTemplate.Star == 6 ? "ball_gold" : "ball_orange";
        }

        protected override void OnDepth()
        {
            base.OnDepth();
            // Each item reserves three depth steps. At Depth 1 the frame and name draw at 5, the
            // head at 6 and the rotate sprite at 7, and Depth 2 starts at 8, so the layers of two
            // items never interleave.
            int depth = 2 + (Depth * 3);
            frameSprite.depth = depth;
            nameLabel.depth = depth;
            headImage.Texture.depth = depth + 1;

            rotateSprite.depth = depth + 2;
        }

        protected override void OnPos()
        {
            base.OnPos();

            // Items at positions 4 to 7 are deactivated, and both effect methods then do nothing
            // for them because they check IsActive.
            bool isNone = Pos == 4 || Pos == 5 || Pos == 6 || Pos == 7;
            IsActive = !isNone;
        }

        public void PlayBraekEffect()
        {
            if (IsActive)
            {
                uiEffect.Transform.localPosition = Vector3.zero;
                uiEffect.IsActive = true;
                uiEffect.Load("eff_521_tianming", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            }
        }

        /// <summary>
        /// The effect starts at the item's centre and moves in world space (isLocal is false) to
        /// targetPos over time seconds.
        /// </summary>
        public void PlayMoveEffect(Vector3 targetPos, float time)
        {
            if (IsActive)
            {
                uiEffect.IsActive = true;
                uiEffect.Transform.localPosition = Vector3.zero;
                uiEffect.Load("eff_515_bwjinglian_gq", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

                Hashtable ht = new Hashtable();
                ht.Add("position", targetPos);
                ht.Add("easeType", iTween.EaseType.linear);
                ht.Add("movetopath", true);
                ht.Add("time", time);
                ht.Add("looptype", iTween.LoopType.none);
                ht.Add("isLocal", false);
                iTween.MoveTo(uiEffect.Transform.gameObject, ht);

                // After the same time the effect is hidden and its iTween component is removed, so
                // the next call starts a fresh tween. The ViewRoot check skips this if the view no
                // longer exists.
                GameUtils.DelayExcute(time, () =>
                    {
                        if (ViewRoot)
                        {
                            uiEffect.IsActive = false;
                            iTween it = uiEffect.Transform.GetComponent<iTween>();
                            UnityEngine.Object.Destroy(it);
                        }
                    });
            }
        }


    }
}
