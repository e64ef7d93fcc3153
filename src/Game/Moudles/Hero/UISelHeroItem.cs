/*
 * A list row in the hero-selection window. It shows one candidate hero's level, fate level and
 * quality, plus any combo skill or bond count that hero would activate, and lets the player pick
 * it. OnData runs when the row receives a HeroData: it resolves the template, fills the labels and
 * calls WindowSelectHero.CheckFatter. CheckFatter reads the static WindowSelectHero.PositionIndex,
 * so the target slot must be set before rows bind. The select button sends a team-change request
 * for that slot and hides the window, while a click on the row root opens the hero detail by
 * template id.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class UISelHeroItem : UIHeroBaseItem
    {
        private UILabel levelLabel;
        private UILabel ziZhiLabel;
        private UILabel destinyLabel;
        private SimpleButton levelUpBtn;
        private HeroData heroData;
        private HeroTemplate heroTemplate;
        private SimpleButton gotoBtn;
        private UILabel fatterCountLabel;

        public UISelHeroItem()
            : base()
        {
            Load("Hero/UISelHeroItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            ziZhiLabel = FindChildComponent<UILabel>("Label_Zizhi");
            destinyLabel = FindChildComponent<UILabel>("Label_Destiny");
            fatterCountLabel = FindChildComponent<UILabel>("Label_FatterCount");
            gotoBtn = FindChildComponent<SimpleButton>("SimpleButton_GotoTeam");
            gotoBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnSelect");
            AddMouseClickEvent(gotoBtn.gameObject, OnGotoTeam);
            AddMouseClickEvent(ViewRoot, OnHeroDetail);
        }

        void OnGotoTeam(object sender, EventArgs e)
        {
            // Targets the slot stored statically on WindowSelectHero, so the request always goes
            // to whichever slot the window was opened for, not to anything held by the row.
            TeamCGMessage.CG_TEAM_CHANGE_HERO(WindowSelectHero.PositionIndex, heroData.uuid);

            WindowManager.HideWindow(Constant.WindowType.WINDOW_SELECT_HERO);
        }
        
        void OnHeroDetail(object sender, EventArgs e)
        {
            // The row root can receive clicks before any data is bound, so an unbound row does
            // nothing.
            if (heroData == null)
                return;
            HeroDetailManager.Singleton.OpenHeroDetail(null,heroData.templateId);
        }

        protected override void OnData()
        {
            base.OnData();
            // A non-HeroData value or null leaves the row's labels as they were and stops here.
            heroData = Data as HeroData;
            if (heroData == null)
                return;

            // The key includes ItemIndex, so each row registers its own select button under a
            // distinct name.
            UIModelLocator.Singleton.AddUI("btn_formationselecthero" + ItemIndex, new UIPointObject(gotoBtn, OnGotoTeam, 0.2f));
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);

            SetData(heroData, heroTemplate, false);
            levelLabel.text = HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_LEVEL).ToString();
            destinyLabel.text = Lang.GetValue(MoudleName.heroWindow, "textLevel",
                HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_FATE_LEVEL));
            ziZhiLabel.text = heroTemplate.Quality.ToString();
            
            int fetterCount = 0;
            string combineSkillDesc = string.Empty;
            // Cleared up front so a reused row never shows the previous hero's bond text when
            // neither branch below fires.
            fatterCountLabel.text = string.Empty;
            // Both outputs are filled relative to the slot in WindowSelectHero.PositionIndex, so
            // the same hero can show different text for different slots.
            WindowSelectHero.CheckFatter(heroData, ref combineSkillDesc, ref fetterCount);

            // A combo skill takes priority over the plain bond count. Example: combo text
            // non-empty and fetterCount 2 shows only the activeCombieSkill message.
            if (!string.IsNullOrEmpty(combineSkillDesc))
            {
                combineSkillDesc = Lang.GetValue(MoudleName.heroWindow, "activeCombieSkill",
                    combineSkillDesc);
                fatterCountLabel.text = combineSkillDesc;
            }
            else if (fetterCount > 0)
            {
                fatterCountLabel.text = Lang.GetValue(MoudleName.heroWindow, "activeFatter", fetterCount);
            }
            else
            {
                fatterCountLabel.text = string.Empty;
            }
        }
    }
}
