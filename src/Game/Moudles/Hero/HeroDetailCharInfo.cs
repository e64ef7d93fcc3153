/*
 * Shows a hero's portrait panel: name, attack type, country, star color, level, quality, fate
 * level, wake stars and a body model. The constructor adopts an existing GameObject,
 * OnInitComponents binds its children and subscribes to notifications, and SetData stores the hero
 * before calling Refresh. SetData writes the template-only fields and Refresh the fields that
 * change with hero properties. Property-change messages for the shown hero rerun Refresh, improve
 * and strength success messages play a victory animation, and movePosition slides the body in from
 * either side.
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
using System;
using Assets.Scripts.Game;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 主英雄面板
    /// </summary>
    public class HeroDetailCharInfo : UIWindow
    {
        /// <summary>
        /// 当前英雄名称
        /// </summary>
        private UIPlus nameLabel;

        /// <summary>
        /// 英雄类型
        /// </summary>
        private UIPlus heroTypeLabel;

        /// <summary>
        /// 武将国家图标
        /// </summary>
        private UISprite countrySprite;

        /// <summary>
        /// 武将颜色显示
        /// </summary>
        private UISprite heroColorSprite;

        /// <summary>
        /// 武将等级显示
        /// </summary>
        private UILabel levelLabel;

        /// <summary>
        /// 资质
        /// </summary>
        private SimpleLabel ziZhiLabel;

        /// <summary>
        /// 命格
        /// </summary>
        private SimpleLabel destinyLabel;

        /// <summary>
        /// 武将突破星级显示
        /// </summary>
        private HeroStar wakeStar;

        /// <summary>
        /// 武将身体显示
        /// </summary>
        private TextureModel currentBody;

        /// <summary>
        /// 英雄Data数据对象
        /// </summary>
        private HeroData heroData;

        /// <summary>
        /// 英雄静态数据
        /// </summary>
        private HeroTemplate heroTemplate;


        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="obj"></param>
        public HeroDetailCharInfo(GameObject obj)
        {
            // Uses an already existing object as the view instead of loading a prefab.
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = FindChildComponent<UIPlus>("Label_Name");
            heroTypeLabel = FindChildComponent<UIPlus>("Label_HeroType");
            countrySprite = FindChildComponent<UISprite>("Sprite_Country");
            heroColorSprite = FindChildComponent<UISprite>("Sprite_HeroColor");
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            ziZhiLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Zizhi");
            destinyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Destiny");
            wakeStar = FindChildComponent<HeroStar>("HeroStar_Wake");
            currentBody = new TextureModel(FindChildComponent<UITexture>("Body"));

            // Listens on the generic name and on three names built by appending a property
            // constant; all four go to the same handler.
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL, GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.HERO_IMPROVE_LEVEL, GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.HERO_FATE_LEVEL, GC_HERO_PROPERTY_CHANGED);
            // Both success messages share one handler, which does not check which hero the message
            // is for.
            NotificationManager.Instance.Subscribe("GC_HERO_IMPROVE_SUCC", HERO_PLAY_SUCCESS_ANIM);
            NotificationManager.Instance.Subscribe("GC_HERO_STRENGTH_SUCC", HERO_PLAY_SUCCESS_ANIM);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Releases the body model before the notifications are removed.
            currentBody.Clear();

            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL, GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.HERO_IMPROVE_LEVEL, GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.HERO_FATE_LEVEL, GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.UnSubscribe("GC_HERO_IMPROVE_SUCC", HERO_PLAY_SUCCESS_ANIM);
            NotificationManager.Instance.UnSubscribe("GC_HERO_STRENGTH_SUCC", HERO_PLAY_SUCCESS_ANIM);
        }

        /// <summary>
        /// 设置英雄数据
        /// </summary>
        /// <param name="heroData"></param>
        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            this.heroData = heroData;
            this.heroTemplate = heroTemplate;
            // With no template the fields are stored but nothing is drawn, and Refresh is skipped.
            if (heroTemplate == null)
            {
                return;
            }

            // Type, country sprite and color depend only on the template, so they are set here
            // rather than in Refresh.
            heroTypeLabel.Text = AttackType.GetHeroType(heroTemplate.AtkType);
            countrySprite.spriteName = HeroManager.Singleton.GetHeroCountrySpriteName(heroTemplate.Country);
            heroColorSprite.spriteName = ColorType.GetHeroTextColorByStar(heroTemplate.Star);

            Refresh();
        }

        private void Refresh()
        {
            // Shows "1" when heroData is null.
            levelLabel.text = (heroData == null) ? "1" : HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL).ToString();
            destinyLabel.Content = Lang.GetValue(MoudleName.heroWindow, "textLevel", HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_FATE_LEVEL));
            ziZhiLabel.Content = heroTemplate.Quality.ToString();
            // Wake stars appear only for heroes that can wake; the star count follows
            // HERO_AWAKE_ID to an awake template, then to its base template's AwakeStar, on a
            // 5-star row 55 wide per star.
            if (HeroManager.Singleton.IsCanWake(heroData))
            {
                wakeStar.gameObject.SetActive(true);
                wakeStar.MaxCount = 5;
                wakeStar.ItemWidth = 55;
                int lv = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_AWAKE_ID);
                var template = HeroAwakeManager.Singleton.GetHeroAwakeTemplate(lv);
                var t1 = HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(template.AwakeBaseId);
                wakeStar.Count = t1.AwakeStar;
            }
            else
            {
                wakeStar.gameObject.SetActive(false);
            }

            // The displayed name is built from the improve level, as in the break panel.
            int improveLv = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_IMPROVE_LEVEL);
            bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(heroData);
            string name = HeroManager.Singleton.GetHeroName(improveLv, heroTemplate.Name, isPlayerHero);

            nameLabel.Text = name;
            nameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);

            // Starts from the template model; for the player's hero the worn avatar's ModelId
            // replaces it when that avatar's template is found.
            string modelId = heroTemplate.Model;
            if (isPlayerHero)
            {
                int avfatarId = FashionManager.Singleton.WearAvatarId; ;
                var avatarTemplate = ItemManager.Singleton.GetAvatarItemTemplate(avfatarId);
                if (avatarTemplate != null)
                {
                    modelId = avatarTemplate.ModelId.ToString();
                }
            }

            // Reloads the body model on each Refresh.
            currentBody.Load(modelId, 0, 1.4f, 0);
        }

        public void movePosition(int direct)
        {
            // Removes every TweenPosition on the body root and its children, inactive ones
            // included, so an unfinished slide cannot fight the new one.
            TweenPosition[] groups = currentBody.Root.GetComponentsInChildren<TweenPosition>(true);
            if (groups != null && groups.Length > 0)
            {
                foreach (TweenPosition item in groups)
                {
                    item.enabled = false;
                    GameObject.DestroyImmediate(item);
                }
            }
            TweenPosition tp = null;
            // direct 1 starts at x = -250 and -1 at x = 250; both slide to (5, -200) in 0.2 s. Any
            // other value removes old tweens and moves nothing.
            if (direct == 1)
            {
                currentBody.Root.transform.localPosition = new Vector3(-250f, -200f);
                tp = TweenPosition.Begin(currentBody.Root, 0.2f, new Vector3(5f, -200f));
            }
            else if (direct == -1)
            {
                currentBody.Root.transform.localPosition = new Vector3(250f, -200f);
                tp = TweenPosition.Begin(currentBody.Root, 0.2f, new Vector3(5f, -200f));
            }
            if (tp != null)
            {
                tp.SetOnFinished(()=>{
                     currentBody.Root.gameObject.SetActive(false);
                     currentBody.Root.gameObject.SetActive(true);
                });
            }
        }

        private void HERO_PLAY_SUCCESS_ANIM(MessageObject eb)
        {
            // Runs only when a model is loaded: plays "victory", then after that clip's length
            // returns to "stand" through GameUtils.DelayExcute.
            if(currentBody.RenderModel != null)
            {
                currentBody.RenderModel.PlayAnim("victory");
                var time = currentBody.RenderModel.model.anim.GetAnimLength("victory");
                DelayManager.Callback callback = delegate
                {
                    currentBody.RenderModel.PlayAnim("stand");
                };
                GameUtils.DelayExcute(time, callback);
            }
        }

        private void GC_HERO_PROPERTY_CHANGED(MessageObject eb)
        {
            // Needs both data and template, since Refresh reads from each.
            if (heroData != null && heroTemplate != null && heroData.uuid == (long)eb.MsgValue)
            {
                Refresh();
            }
        }
    }
}
