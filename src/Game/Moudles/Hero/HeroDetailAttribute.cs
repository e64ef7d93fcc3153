/*
 * Builds the scrollable hero detail window, which stacks nine attribute sections above a row of up
 * to four action buttons. OnInitComponents binds each section to a named child object and wires
 * the button clicks. SetData stores the hero data, template and callback, shows or hides each
 * optional section based on HeroManager checks and the template's lists, and lays out the buttons.
 * It then resets the scroll view twice, the second time after a short delay. The click handlers
 * read the stored state, so SetData must run before any button can work. Level-up goes back to the
 * caller through the callback; the other buttons open windows or send a team message.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class HeroDetailAttribute : UIWindow
    {
        private SimpleButton fromUpBtn;
        private SimpleButton changeBtn;
        private SimpleButton unLoadBtn;
        private SimpleButton levelUpBtn;

        /// <summary>
        /// 按钮回调
        /// </summary>
        private Action<int> GotoCallBack;
        /// <summary>
        /// SetButtonState checks this for null when it decides which buttons to show, so a
        /// template-only view without hero data is handled there.
        /// </summary>
        private HeroData heroData;
        private HeroTemplate heroTemplate;

        #region 显示列表

        private HeroSelfAttribute selfAttribute;
        private HeroSkillAttribute skillAttribute;
        private HeroDestinyAttribute destinyAttribute;
        private HeroWakeLevelAttribute heroWakeLevelAttribute;
        private HeroWakeSkillAttribute heroWakeSkillAttribute;
        private HeroWakeTalentAttribute heroWakeTalentAttribute;
        private HeroCombineAttribute combineAttribute;
        private HeroTalentAttribute talentAttribute;
        private HeroDescAttribute descAttribute;

        #endregion

        private UITable table;
        private UIScrollView scrollView;

        /// <summary>
        /// These are local button positions, all at y = 45. onePos is the slot for a single button,
        /// twoPos holds the left and right slots for two buttons, and fourPos holds four slots from
        /// left to right.
        /// </summary>
        private Vector3 onePos = new Vector3(260.0f, 45.0f, 0);
        private Vector3[] twoPos = new Vector3[]{
            new Vector3(90.0f, 45.0f, 0),
            new Vector3(418.0f, 45.0f, 0)
        };
        private Vector3[] fourPos = new Vector3[]{
            new Vector3(-5.0f, 45.0f, 0),
            new Vector3(190.0f, 45.0f, 0),
            new Vector3(365.0f, 45.0f, 0),
            new Vector3(540.0f, 45.0f, 0)
        };

        public HeroDetailAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            fromUpBtn = FindChildComponent<SimpleButton>("SimpleButton_From");
            changeBtn = FindChildComponent<SimpleButton>("SimpleButton_Change");
            unLoadBtn = FindChildComponent<SimpleButton>("SimpleButton_Unload");
            levelUpBtn = FindChildComponent<SimpleButton>("SimpleButton_LevelUp");
            selfAttribute = new HeroSelfAttribute(FindChild("Attribute0_Attr"));
            skillAttribute = new HeroSkillAttribute(FindChild("Attribute1_Skill"));
            destinyAttribute = new HeroDestinyAttribute(FindChild("Attribute2_Destiny"));
            heroWakeLevelAttribute = new HeroWakeLevelAttribute(FindChild("Attribute3_WakeLevel"));
            heroWakeSkillAttribute = new HeroWakeSkillAttribute(FindChild("Attribute4_WakeAttr"));
            heroWakeTalentAttribute = new HeroWakeTalentAttribute(FindChild("Attribute5_WakeTalent"));
            combineAttribute = new HeroCombineAttribute(FindChild("Attribute6_Combine"));
            talentAttribute = new HeroTalentAttribute(FindChild("Attribute7_Talent"));
            descAttribute = new HeroDescAttribute(FindChild("Attribute8_Desc"));
            table = FindChildComponent<UITable>("Table");
            scrollView = FindChildComponent<UIScrollView>("ScrollView");

            fromUpBtn.Label = Lang.GetValue(MoudleName.common, "btnGetWay");
            changeBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnChange");
            unLoadBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnUnload");
            levelUpBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnUpgrade2");

            // All four handlers depend on heroData, heroTemplate or GotoCallBack, and these stay
            // unset until SetData runs.
            AddMouseClickEvent(fromUpBtn.gameObject, OnClickFrom);
            AddMouseClickEvent(changeBtn.gameObject, OnClickChange);
            AddMouseClickEvent(unLoadBtn.gameObject, OnClickUnload);
            AddMouseClickEvent(levelUpBtn.gameObject, OnClickLevelUp);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The section wrappers are torn down after the base window's own teardown.
            selfAttribute.Destroy();
            skillAttribute.Destroy();
            destinyAttribute.Destroy();
            combineAttribute.Destroy();
            talentAttribute.Destroy();
            descAttribute.Destroy();
        }
        #region public fun

        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetData(HeroData heroData, HeroTemplate heroTemplate, Action<int> CallBack)
        {
            // These are stored for SetButtonState and for the click handlers, which run later than
            // this call.
            this.heroData = heroData;
            this.heroTemplate = heroTemplate;
            this.GotoCallBack = CallBack;

            selfAttribute.SetData(heroData, heroTemplate);

            // The skill section is forced visible on every call. The destiny, wake, combine and
            // talent sections are switched on or off explicitly in both branches, so a reused
            // window never keeps a section shown from the previous hero.
            skillAttribute.IsActive = true;
            skillAttribute.SetData(heroData, heroTemplate);

            //显示命定属性
            if (HeroManager.Singleton.IsCanDestiny(heroData))
            {
                destinyAttribute.IsActive = true;
                destinyAttribute.SetData(heroData);
            }
            else
            {
                destinyAttribute.IsActive = false;
            }
            //显示觉醒信息
            if (HeroManager.Singleton.IsCanWake(heroData))
            {
                // Property id 612 is read once here and passed to the wake talent section together
                // with the hero data.
                int wakeLevel = HeroManager.Singleton.GetHeroProperty(heroData, 612);

                heroWakeLevelAttribute.IsActive = true;
                heroWakeSkillAttribute.IsActive = true;
                heroWakeTalentAttribute.IsActive = true;

                heroWakeLevelAttribute.SetData(heroData);
                heroWakeSkillAttribute.SetData(heroData);
                heroWakeTalentAttribute.SetData(heroData, wakeLevel);
            }
            else
            {
                heroWakeLevelAttribute.IsActive = false;
                heroWakeSkillAttribute.IsActive = false;
                heroWakeTalentAttribute.IsActive = false;
            }

            //显示羁绊信息
            if (heroTemplate.Fetters == null || heroTemplate.Fetters.Count <= 0)
            {
                combineAttribute.IsActive = false;
            }
            else
            {
                combineAttribute.IsActive = true;
                combineAttribute.SetData(heroData, heroTemplate);
            }
            //显示专属技能
            if (heroTemplate.TalentSkill == null || heroTemplate.TalentSkill.Count <= 0)
            {
                talentAttribute.IsActive = false;
            }
            else
            {
                talentAttribute.IsActive = true;
                talentAttribute.SetData(heroData, heroTemplate);
            }
            //英雄描述
            descAttribute.SetData(heroTemplate);
            SetButtonState();
            //滑动归位
            scrollView.transform.localPosition = new Vector3(-47.0f, 5.0f);
            scrollView.panel.clipOffset = new Vector2(0.0f, 0.0f);
            table.Reposition();
            scrollView.ResetPosition();
            // The table layout and scroll reset run again after 0.11 seconds. Only this delayed
            // pass can scroll to the combine section, and it does so only when
            // HeroDetailManager.scrollToCombine is set.
            GameUtils.DelayExcute(0.11f, delegate()
            {
                table.Reposition();
                scrollView.ResetPosition();
                if (HeroDetailManager.Singleton.scrollToCombine)
                {
                    // The target y is the combine section's y plus 200, then negated, and x is
                    // left unchanged. For example, a section at y = -600 gives a target of (-600 +
                    // 200) * -1 = 400.
                    Vector3 pos = new Vector3(scrollView.transform.localPosition.x, (combineAttribute.ViewRoot.transform.localPosition.y + 200f) * -1f);
                    // SpringPanel animates the view toward the target at strength 50. When it
                    // finishes, RestrictWithinBounds pulls the view back inside the content bounds
                    // if the target went past them.
                    SpringPanel.Begin(scrollView.gameObject, pos, 50f).onFinished = delegate()
                    {
                        scrollView.RestrictWithinBounds(true);
                    };
                }
            });
        }

        /// <summary>
        /// 按钮布局以及状态显示
        /// </summary>
        private void SetButtonState()
        {
            // Both isPartner and isFarmationHero are ANDed with isFormation, so outside the
            // formation screen both are always false.
            bool isPartner = HeroManager.Singleton.IsPartner(heroData) && HeroDetailManager.Singleton.isFormation;//格子内的伙伴
            bool isDefult = HeroManager.Singleton.IsPlayerHero(heroData);//是否是主角
            bool isFarmationHero = HeroManager.Singleton.IsFarmation(heroData) && HeroDetailManager.Singleton.isFormation;//出阵中英雄
            bool isMoreBtn = HeroDetailManager.Singleton.isFormation;//阵容界面上

            // The from-way button is hidden only for the player hero. Change and unload need
            // non-null hero data and a partner, while level-up needs only non-null hero data.
            fromUpBtn.IsActive = !isDefult;
            changeBtn.IsActive = heroData != null && isPartner;
            unLoadBtn.IsActive = heroData != null && isPartner;
            levelUpBtn.IsActive = heroData != null;
            if (changeBtn.IsActive)
            {
                // Property id 605 is cast to byte, so only its low 8 bits are kept. It is stored
                // in WindowSelectHero.PositionIndex, which OnClickUnload reads later.
                WindowSelectHero.PositionIndex = (byte)HeroManager.Singleton.GetHeroProperty(heroData, 605);
            }

            // The branches are tested in order, so the player hero always gets the single-button
            // layout, even on the formation screen. Other cases: a non-partner on the formation
            // screen gets two slots, a partner gets four, and a non-null hero off the formation
            // screen also gets two. If none of these match, for example null hero data off the
            // formation screen, only the from-way button is shown, at onePos.
            if (isDefult)
            {
                levelUpBtn.transform.localPosition = onePos;
                levelUpBtn.Width = 200;
            }
            else if (isMoreBtn && !isPartner)
            {
                fromUpBtn.transform.localPosition = twoPos[0];
                levelUpBtn.transform.localPosition = twoPos[1];
                levelUpBtn.Width = 200;
            }
            //阵容格子上的英雄，显示几个按钮
            else if (isPartner)
            {
                fromUpBtn.transform.localPosition = fourPos[0];
                changeBtn.transform.localPosition = fourPos[1];
                unLoadBtn.transform.localPosition = fourPos[2];
                levelUpBtn.transform.localPosition = fourPos[3];
                // Four buttons share the row here, so the level-up button is narrowed from the
                // width of 200 used in the other layouts to 152.
                levelUpBtn.Width = 152;
            }
            else if (!isFarmationHero && heroData != null)
            {
                fromUpBtn.transform.localPosition = twoPos[0];
                levelUpBtn.transform.localPosition = twoPos[1];
                levelUpBtn.Width = 200;
            }
            else if (!isDefult)
            {
                fromUpBtn.transform.localPosition = onePos;
            }
            // This runs after every layout branch. It enables or disables the level-up button
            // through isEnabled, independently of whether the button is shown.
            levelUpBtn.isEnabled = HeroManager.Singleton.IsCanUpgrade(heroData);
        }

        #endregion

        #region private fun

        private void OnClickFrom(object sender, EventArgs e)
        {
            // HeroDetailManager.isFrag decides whether the source window looks up fragments or the
            // hero itself. Either way, it is keyed by the template id.
            WindowFromWay.ShowFromWay(HeroDetailManager.Singleton.isFrag ? RewardConstent.RewardType.ItemFragment : RewardConstent.RewardType.Hero, heroTemplate.Id);
        }
        private void OnClickLevelUp(object sender, EventArgs e)
        {
            if (GotoCallBack != null)
            {
                // Level-up is handed back to the caller as the value 1, and nothing happens if no
                // callback was supplied.
                GotoCallBack(1);
            }
        }

        private void OnClickChange(object sender, EventArgs e)
        {
            // Opens the hero selection window with argument 1. The target slot was already stored
            // in WindowSelectHero.PositionIndex by SetButtonState.
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_SELECT_HERO, 1);
        }
        /// <summary>
        /// Sends a team change of -1 for the slot in WindowSelectHero.PositionIndex, then closes
        /// the detail view. The unload button is visible only when SetButtonState has just set that
        /// index.
        /// </summary>
        private void OnClickUnload(object sender, EventArgs e)
        {
            //卸下当前英雄
            TeamCGMessage.CG_TEAM_CHANGE_HERO(WindowSelectHero.PositionIndex, -1);
            //关闭当前窗口
            HeroDetailManager.Singleton.CloseHeroDetail();
        }

        #endregion
    }
}
