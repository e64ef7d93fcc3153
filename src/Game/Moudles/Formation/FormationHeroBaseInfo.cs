/*
 * Fills a formation panel with one hero's name, level, quality, attack type, country, star colour
 * and awake stars. There are two modes: the player's own hero, passed as HeroData, or a team hero
 * described by TeamHeroInfoData. Both Refresh overloads store heroTemplate, and the own-hero
 * overload also stores heroData, and then call RefreshCommonUi. Notification handlers later
 * compare an incoming uuid with the stored heroData and redraw part or all of the panel.
 * Subscriptions are made in OnInitComponents and must be removed with identical keys in OnDestroy.
 */
using System;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.awake;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class FormationHeroBaseInfo : UIWindow
    {

        private HeroTemplate heroTemplate;

        private UILabel quality;

        private UILabel qualityTitleLabel;

        private UIPlus nameLbl;

        private UILabel lvlLbl;

        private UILabel attackTypeLabel;

        private UISprite heroColor;

        private UISprite countrySprite;

        /// <summary>
        /// Set only by the own-hero Refresh and by HeroPropertyChangedHandler. The team-hero
        /// overload sets it to null, so the uuid-matching handlers ignore events while such a hero
        /// is shown.
        /// </summary>
        private HeroData heroData;

        private UISprite awakeSprite;

        private HeroStar heroStar;

        private UISprite remindFlag;

        /// <summary>
        /// FormationHeroBaseInfo
        /// </summary>
        /// <param name="root"></param>
        public FormationHeroBaseInfo(GameObject root)
        {
            ViewRoot = root;
        }

        /// <summary>
        /// Finds child widgets by path and name and localises the quality title. It hides the
        /// remind flag until ON_CHANGE_FLAG decides, wires the awake sprite click to OnAwake, and
        /// subscribes three notifications.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            countrySprite = FindChildComponent<UISprite>("SpCountry");
            quality = ViewRoot.transform.Find("Quality/Value").GetComponent<UILabel>();
            qualityTitleLabel = ViewRoot.transform.Find("Quality/Title").GetComponent<UILabel>();
            nameLbl = ViewRoot.transform.Find("Name").GetComponent<UIPlus>();
            lvlLbl = ViewRoot.transform.Find("Lvl/Value").GetComponent<UILabel>();
            attackTypeLabel = FindChildComponent<UILabel>("Label_AttackType");
            heroColor = FindChildComponent<UISprite>("Sprite_HeroColor");
            awakeSprite = FindChildComponent<UISprite>("Sprite_Wake");
            heroStar = FindChildComponent<HeroStar>("HeroStar_Wake");
            qualityTitleLabel.text = Lang.GetValue(MoudleName.formation, "QualityLabel");
            remindFlag = FindChildComponent<UISprite>("RemindFlag_Awake");
            remindFlag.gameObject.SetActive(false);
            AddMouseClickEvent(awakeSprite.gameObject, OnAwake);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_PROPERTY_CHANGED, HeroPropertyChangedHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);
            // This key is joined from a constant and a literal, so OnDestroy must build exactly
            // the same string to unsubscribe this handler.
            NotificationManager.Instance.Subscribe(NotificationType.ON_CHANGE_FLAG + "FLAG_TEAM_AWAKE_ITEM", ON_CHANGE_FLAG);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_PROPERTY_CHANGED, HeroPropertyChangedHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.ON_CHANGE_FLAG + "FLAG_TEAM_AWAKE_ITEM", ON_CHANGE_FLAG);
        }

        private void HeroPropertyChangedHandler(MessageObject eb)
        {
            // MsgValue is cast straight to long, so this notification must carry a boxed long
            // uuid, not the object array used elsewhere.
            var uuid = (long)eb.MsgValue;
            if (heroData != null && heroData.uuid == uuid)
            {
                // Reloads the hero and its template from HeroManager so the level and awake stars
                // match the new properties. Name, quality and country are not redrawn here;
                // GC_HERO_IMPROVE_SUCC covers a full redraw.
                heroData = HeroManager.Singleton.GetHerosById(heroData.uuid);
                heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
                lvlLbl.text = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_LEVEL).ToString();
                if (HeroManager.Singleton.IsCanWake(heroData))
                {
                    heroStar.gameObject.SetActive(true);
                    int awaked = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_AWAKE_ID);
                    // An awake id of zero leaves the star widget and awake sprite as they were,
                    // unlike RefreshCommonUi, which sets the count to zero and hides the sprite.
                    if (awaked != 0)
                    {
                        // The awake id leads to an awake template, whose AwakeBaseId leads to a
                        // base template holding the star count. For example, AwakeStar 3 shows
                        // three of five stars, each 55 wide.
                        var heroAwakeTempalte = HeroAwakeManager.Singleton.GetHeroAwakeTemplate(awaked);
                        var heroAwakeBaseTemplate =
                            HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(heroAwakeTempalte.AwakeBaseId);
                        heroStar.MaxCount = 5;
                        heroStar.Count = heroAwakeBaseTemplate.AwakeStar;
                        heroStar.ItemWidth = 55;
                        awakeSprite.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one of the player's own heroes. A null argument returns at once and leaves the
        /// panel and stored hero unchanged.
        /// </summary>
        public void Refresh(HeroData hData)
        {
            if (hData == null)
            {
                return;
            }
            heroData = hData;
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(hData.templateId);
            RefreshCommonUi();
            // The level is written even when no template exists, because RefreshCommonUi only logs
            // and returns in that case, and this method returns right after.
            lvlLbl.text = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_LEVEL).ToString();
            if (heroTemplate == null)
            {
                Debug.Log("not found heroTemplate");
                return;
            }
            // The voice plays on every call with a found template, including the redraw that
            // GC_HERO_IMPROVE_SUCC triggers.
            if (!string.IsNullOrEmpty(heroTemplate.Voice))
            {
                AudioManager.Instance.PlayCustomSound(heroTemplate.Voice, CustomSoundAudioDefine.CustomSoundType.Npc, true);
            }
        }

        /// <summary>
        /// Reruns the own-hero Refresh for the shown hero so the name suffix picks up the new
        /// improve level.
        /// </summary>
        private void GC_HERO_IMPROVE_SUCC(MessageObject eb)
        {
            var uuid = (long)eb.MsgValue;
            if (heroData != null && heroData.uuid == uuid)
            {
                Refresh(heroData);
            }
        } 

        /// <summary>
        /// Shows a hero from team data rather than the player's roster. The level comes from the
        /// data itself, and awake, star and remind widgets are hidden by RefreshCommonUi.
        /// </summary>
        public void Refresh(TeamHeroInfoData teamHeroInfoData, string charName, int index)
        {
            if (teamHeroInfoData == null)
            {
                return;
            }
            // Clearing heroData makes the uuid checks in the notification handlers fail, so later
            // hero events do not overwrite this team hero.
            heroData = null;
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(teamHeroInfoData.templateId);
            RefreshCommonUi(charName, index, true, teamHeroInfoData);
            lvlLbl.text = teamHeroInfoData.level.ToString();
            // Like the own-hero path, the attack type is set only when heroTemplate is found.
            if (heroTemplate != null)
            {
                attackTypeLabel.text = AttackType.GetHeroType(heroTemplate.AtkType);
            }
        }
        /// <summary>
        /// Its defaults select the own-hero branch, which reads heroData. The team-hero branch
        /// reads charName, index and the team data instead. Both branches finish with the shared
        /// colour, quality and country fields taken from heroTemplate.
        /// </summary>
        private void RefreshCommonUi(string charName = "", int index = 0, bool isFriend = false, TeamHeroInfoData teamHeroInfoData = null)
        {
            if (heroTemplate == null)
            {
                Debug.Log("not found heroTemplate");
                return;
            }
            if (isFriend)
            {
                string name = string.Empty;
                int improveLeavle = teamHeroInfoData != null ? teamHeroInfoData.improveLevel : 0;
                // Only slot index 0 with a non-empty charName shows that name directly, hiding the
                // country sprite. For example, "Lead" with improve level 3 becomes "Lead +3", and
                // with level 0 it stays "Lead".
                if (!string.IsNullOrEmpty(charName) && index == 0)
                {
                    name = improveLeavle > 0 ? string.Format("{0} +{1}", charName, improveLeavle) : charName;
                    countrySprite.gameObject.SetActive(false);
                }
                else
                {
                    // Other slots build the name from the template, with false as the third
                    // argument, and keep the country sprite visible.
                    name = HeroManager.Singleton.GetHeroName(improveLeavle, heroTemplate.Name, false);
                    countrySprite.gameObject.SetActive(true);
                }
                nameLbl.Text = name;
                awakeSprite.gameObject.SetActive(false);
                heroStar.gameObject.SetActive(false);
                remindFlag.gameObject.SetActive(false);
            }
            else
            {
                // The improve level and the player-hero flag both feed GetHeroName. The flag also
                // decides below whether the country sprite is shown.
                var improveLevel = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_IMPROVE_LEVEL);
                var isplayerHero = HeroManager.Singleton.IsPlayerHero(heroData);
                var name = HeroManager.Singleton.GetHeroName(improveLevel, heroTemplate.Name, isplayerHero);
                nameLbl.Text = name;
                attackTypeLabel.text = AttackType.GetHeroType(heroTemplate.AtkType);
                if (HeroManager.Singleton.IsCanWake(heroData))
                {
                    heroStar.gameObject.SetActive(true);
                    int awaked = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_AWAKE_ID);
                    if (awaked != 0)
                    {
                        var heroAwakeTempalte = HeroAwakeManager.Singleton.GetHeroAwakeTemplate(awaked);
                        var heroAwakeBaseTemplate =
                            HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(heroAwakeTempalte.AwakeBaseId);
                        heroStar.MaxCount = 5;
                        heroStar.Count = heroAwakeBaseTemplate.AwakeStar;
                        heroStar.ItemWidth = 55;
                        awakeSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        // An awakable hero that has not awakened keeps the star widget active but
                        // shows zero stars and hides the awake sprite.
                        heroStar.Count = 0;
                        awakeSprite.gameObject.SetActive(false);
                    }
                }
                else
                {
                    awakeSprite.gameObject.SetActive(false);
                    heroStar.gameObject.SetActive(false);
                }
                // The country sprite is hidden for the player's own hero and shown for other
                // heroes.
                countrySprite.gameObject.SetActive(!isplayerHero);
                // Called directly, with its default null argument, so the remind flag is brought
                // up to date on each own-hero refresh.
                ON_CHANGE_FLAG();
            }

            // Name colour, quality, colour sprite and country sprite all come from the template,
            // so every successful path, in both modes, sets them.
            nameLbl.Color = ColorType.GetColorByStar(heroTemplate.Star);
            quality.text = heroTemplate.Quality.ToString();
            heroColor.spriteName = ColorType.GetHeroTextColorByStar(heroTemplate.Star);
            countrySprite.spriteName = HeroManager.Singleton.GetHeroCountrySpriteName(heroTemplate.Country);

        }

        /// <summary>
        /// Opens the hero detail view for the stored heroData with the fixed arguments shown.
        /// </summary>
        private void OnAwake(object sender, EventArgs e)
        {
            HeroDetailManager.Singleton.OpenHeroDetail(heroData, 0, 5, false, true, false);
        }

        /// <summary>
        /// Runs both as a notification handler and as a direct call, which is why the argument
        /// defaults to null and is not read. When IsCanWake is false, the flag is left in its
        /// current state.
        /// </summary>
        private void ON_CHANGE_FLAG(MessageObject eb = null)
        {
            if (HeroManager.Singleton.IsCanWake(heroData))
            {
                // The remind key joins "FLAG_TEAM_AWAKE_ITEM" with the hero's HERO_TEAM_POSITION
                // property, so each team position has its own flag.
                var heroId = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_TEAM_POSITION);
                remindFlag.gameObject.SetActive(RemindFlagManager.Singleton.IsRemindFlag("FLAG_TEAM_AWAKE_ITEM" + heroId));
            }
        }
    }
}
