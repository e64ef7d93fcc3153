/*
 * Displays the player's head, name, level, VIP level, power and experience bar and keeps them in
 * step with character property changes. The view wraps an existing root. OnInitComponents finds
 * the child widgets, hooks the head click to the supplied callback, fills everything once through
 * RefreshUi and then subscribes to one notification per property; each handler rereads just its
 * value from PlayerModelLocator. OnDestroy removes the same subscriptions. The name colour and
 * frame follow the star rating of the player's hero template, while the head image comes from the
 * icon template id, so the two can show different heroes.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Home
{
    //人物图片name等级战力展示
    public class UIMainCharInfo : UIView
    {
        /// <summary>
        /// Chooses how RefreshExpBar writes the thumb label; it stays percent unless
        /// SetBarValueStyle changes it.
        /// </summary>
        private ExpBarValueStyle barValueStyle = ExpBarValueStyle.Pecent;
        private readonly Action onCallback;
        private UILabel vipLbl;
        private UIPlus nameLbl;
        private UILabel lvlLbl;
        private UILabel powerValueLbl;
        private Image headImage;
        private UISprite frameSprite;
        private UISlider expBar;//经验条
        private UILabel barThumb;


        /// <summary>
        /// Takes an existing root and loads nothing; headAction may be null, in which case head
        /// clicks do nothing.
        /// </summary>
        public UIMainCharInfo(GameObject viewRoot, Action headAction)
        {
            ViewRoot = viewRoot;
            onCallback = headAction;
        }

        /// <summary>
        /// The write-only properties below each push one value into its widget, so the handlers and
        /// RefreshUi share a single write path.
        /// </summary>
        private string Name
        {
            set
            {
                nameLbl.Text = value;
            }
        }

        private int Lvl
        {
            set
            {
                lvlLbl.text = value.ToString();
            }
        }

        private string Image
        {
            set
            {
                headImage.Source = ResourcePath.GetCharHead(value);
            }
        }

        private string PowerValue
        {
            set
            {
                powerValueLbl.text = value;
            }
        }

        private float ExpBarValue
        {
            set
            {
                expBar.value = value;
            }
        }

        private int Vip
        {
            set
            {
                // When no label_vip child was found, the write is skipped instead of throwing.
                if (vipLbl)
                {
                    vipLbl.text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Takes effect on the next RefreshExpBar, at the next experience change or RefreshUi; the
        /// thumb is not redrawn here.
        /// </summary>
        public void SetBarValueStyle(ExpBarValueStyle style)
        {
            this.barValueStyle = style;
        }

        //刷新界面所有内容
        public void RefreshUi()
        {
            RefreshExpBar();
            RefreshImage();
            Lvl = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
            Vip = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_VIP_LEVEL);
            PowerValue = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER).formatRound();
            Name = PlayerModelLocator.Singleton.GetStringProperty(RoleProperties.CHARACTER_NAME);
            RefreshStar();
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            vipLbl = this.FindChildComponent<UILabel>("label_vip");
            nameLbl = this.FindChildComponent<UIPlus>("label_name");
            powerValueLbl = this.FindChildComponent<UILabel>("label_fightValue");
            lvlLbl = this.FindChildComponent<UILabel>("label_lvl");
            headImage = this.FindChildComponent<Image>("head_image");
            expBar= this.FindChildComponent<UISlider>("bar_exp");
            barThumb = this.FindChildComponent<UILabel>("Thumb");
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Frame");

            AddMouseClickEvent(headImage.gameObject, OnHead);
            // Runs before the subscriptions, so the view starts filled even if no property change
            // ever arrives.
            RefreshUi();

            // Each key is the event prefix plus the property's id, and OnDestroy must build
            // identical keys to unsubscribe. Current and max experience both route to OnChangeExp
            // because the bar needs both values.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_NAME, OnChangeName);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_VIP_LEVEL, OnChangeVipLvl);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL, OnChangeLvl);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_CURRENT_EXP, OnChangeExp);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_EXP_MAX, OnChangeExp);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ICON_TEMPLATE_ID, OnChangeIcon);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_POWER, OnChangePower);
            // A template change only affects the star-based colours, not the head icon.
            NotificationManager.Instance.Subscribe(NotificationType.GC_DESTINY_CHANGE_TEMPLATE, OnChangeTemplate);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Must mirror the Subscribe list in OnInitComponents one for one, or the unmatched
            // handlers are left subscribed.
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_NAME, OnChangeName);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_VIP_LEVEL, OnChangeVipLvl);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_LEVEL, OnChangeLvl);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_CURRENT_EXP, OnChangeExp);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_EXP_MAX, OnChangeExp);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_ICON_TEMPLATE_ID, OnChangeIcon);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_POWER, OnChangePower);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_DESTINY_CHANGE_TEMPLATE, OnChangeTemplate);
        }


        private void OnChangeTemplate(MessageObject eb)
        {
            RefreshStar();
        }

        private void OnChangePower(MessageObject eb)
        {
            PowerValue = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER).formatRound();
        }

        //监听头像改变
        private void OnChangeIcon(MessageObject eb)
        {
            RefreshImage();
        }

        //监听经验改变
        private void OnChangeExp(MessageObject eb)
        {
            RefreshExpBar();
        }

        //监听等级改变
        private void OnChangeLvl(MessageObject eb)
        {
            Lvl = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
        }

        //监听vip等级改变
        private void OnChangeVipLvl(MessageObject eb)
        {
            Vip = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_VIP_LEVEL);
        }

        //监听主人名字改变
        private void OnChangeName(MessageObject eb)
        {
            Name = PlayerModelLocator.Singleton.GetStringProperty(RoleProperties.CHARACTER_NAME);
        }

        private void OnHead(object sender, EventArgs e)
        {
            if (onCallback != null)
            {
                onCallback();
            }
        }

        //刷新头像
        private void RefreshImage()
        {
            // The icon id is looked up as a hero template; if no template matches, the previous
            // head image is kept.
            var iconId = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ICON_TEMPLATE_ID);
            HeroTemplate pheroTemplate = HeroManager.Singleton.GetHeroTemplate(iconId);
            if (pheroTemplate!=null)
            {
                Image = pheroTemplate.Icon.ToString();
            }
        }

        private void RefreshStar()
        {
            // Uses the player hero's template, not the icon id, so the colour follows the current
            // hero even when another head is chosen.
            var templateId = HeroManager.Singleton.GetPlayerHero().templateId;
            var pheroTemplate = HeroManager.Singleton.GetHeroTemplate(templateId);
            if (pheroTemplate != null)
            {
                // A missing Sprite_Frame child only skips the frame; nameLbl has no such check.
                if (frameSprite != null)
                {
                    frameSprite.spriteName = ColorType.GetFrameByStar(pheroTemplate.Star);
                }
                nameLbl.Color = ColorType.GetColorByStar(pheroTemplate.Star);
            }
        }

        //刷新经验条
        private void RefreshExpBar()
        {
            // A layout without bar_exp skips the whole bar, thumb included.
            if (expBar != null)
            {
                var exp = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_CURRENT_EXP);
                var maxExp = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_EXP_MAX);
                // Multiplying by 1.0f forces float division, e.g. 250 of 1000 gives 0.25 instead
                // of integer 0. A maxExp of 0 gives infinity or NaN rather than an exception.
                ExpBarValue = exp / (maxExp * 1.0f);

                switch (barValueStyle)
                {
                    case ExpBarValueStyle.Pecent:
                        // Reads back the slider's stored value, floored, so 0.257 becomes "25%".
                        barThumb.text = Mathf.FloorToInt(expBar.value * 100)+"%";
                        break;
                    case ExpBarValueStyle.Slash:
                        // Shows the raw numbers, e.g. "250/1000".
                        barThumb.text = exp + "/" + maxExp;
                        break;
                    default:
                        break;
                }
            }   
        }

        /// <summary>
        /// Thumb label formats for RefreshExpBar: a percent of the bar, or current/max.
        /// </summary>
        public enum ExpBarValueStyle
        {
            Pecent,
            Slash,
        }
    }
}
