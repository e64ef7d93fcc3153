/*
 * Shows a hero's fate panel and lets the player spend fate items to raise the hero's fate level.
 * SetData stores the hero and sends a request to the server. The GC_HERO_FATE_INFO reply,
 * subscribed in OnInitComponents, redraws the level labels, progress bar, bonus percentages,
 * per-level skills, item counts and tip text. The up button, by click or long press, either
 * reports a shortage or sets isClickFate and sends a use request. The next reply then compares the
 * new level with clickFateLevel to pick a success window or a bubble with a rising effect.
 * UIDestinyAttrItem drives each title/current/target row.
 */
using System;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class HeroDetailDestiny : UIWindow
    {
        private UILabel currentLevelLabel;
        private UILabel targetLabel;

        private GameObject canLevelObj;
        private UINormalProgressBar progressBar;
        private UILabel maxTipeLabel;

        private UIDestinyAttrItem hpItem;
        private UIDestinyAttrItem atkItem;
        private UIDestinyAttrItem phyItem;
        private UIDestinyAttrItem magicItem;

        private UIDestinyAttrItem skill0;
        private UIDestinyAttrItem skill1;

        private UIHeroUpProductItem haveItem;
        private UIHeroUpProductItem costItem;

        private UILabel destinyTipLabel;
        private SimpleButton upBtn;

        private HeroData heroData;
        private HeroTemplate heroTemplate;

        /// <summary>
        /// Both counts are cached from the latest reply and read by OnDestinyUp's shortage check;
        /// they change only when a reply arrives.
        /// </summary>
        private int haveCount;
        private int needCostCount;
        private HeroFateTemplate heroFateTemplate;

        /// <summary>
        /// isClickFate marks that the next reply answers a use request from this window;
        /// clickFateLevel is the fate level read when the button was pressed.
        /// </summary>
        private bool isClickFate;
        private int clickFateLevel;

        private Transform effectTrans;
        /// <summary>
        /// isLongPress changes only the duration of the rising effect's tween.
        /// </summary>
        private bool isLongPress;

        public void Init(Action<GameObject> LoadComplete)
        {
            Load("Hero/Content_Destiny", LoadComplete);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            currentLevelLabel = this.FindChildComponent<UILabel>("Label_CurrentLevel");
            targetLabel = this.FindChildComponent<UILabel>("Label_TargetLevel");

            canLevelObj = FindChild("CanLevel");
            progressBar = this.FindChildComponent<UINormalProgressBar>("NormalProgressBar");
            maxTipeLabel = this.FindChildComponent<UILabel>("Label_MaxTip");

            hpItem = new UIDestinyAttrItem(FindChild("Attr0_Hp"));
            atkItem = new UIDestinyAttrItem(FindChild("Attr1_Atk"));
            phyItem = new UIDestinyAttrItem(FindChild("Attr2_Phy"));
            magicItem = new UIDestinyAttrItem(FindChild("Attr3_Magic"));

            hpItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP);
            atkItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK);
            phyItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);
            magicItem.Title = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);

            skill0 = new UIDestinyAttrItem(FindChild("Skill0"));
            skill1 = new UIDestinyAttrItem(FindChild("Skill1"));

            skill0.Title = Lang.GetValue(MoudleName.heroWindow, "bigSkill");
            skill1.Title = Lang.GetValue(MoudleName.heroWindow, "combineSkill");

            haveItem = new UIHeroUpProductItem(FindChild("Have_Gold"));
            costItem = new UIHeroUpProductItem(FindChild("Cost_Gold"));

            destinyTipLabel = this.FindChildComponent<UILabel>("Label_DestinyTip");
            upBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Up");
            upBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnHeaven");
			
            effectTrans= FindChild("UIEffect").transform;

            UIView.AddMouseClickEvent(upBtn.gameObject, OnClickUp);
            UIView.AddMouseLongPressEvent(upBtn.gameObject, OnLongPress);

            // Paired with the UnSubscribe in OnDestroy, so the handler is detached when the window
            // goes away.
            NotificationManager.Instance.Subscribe("GC_HERO_FATE_INFO", GC_HERO_FATE_INFO);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_FATE_INFO", GC_HERO_FATE_INFO);
        }

        /// <summary>
        /// heroData must be set here before any reply is handled, since the reply handler reads
        /// heroData.uuid.
        /// </summary>
        internal void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            this.heroData = heroData;
            this.heroTemplate = heroTemplate;

            HeroCGMessage.CG_REQ_HERO_FATE(heroData.uuid);

            // Clearing the flag stops a use request made for an earlier hero from triggering
            // success or bubble handling on the next reply.
            isClickFate = false;
        }

        private void GC_HERO_FATE_INFO(MessageObject eb)
        {
            // The payload is expected to be an object array holding the hero uuid as a long and
            // the added fate value as an int; other types throw on these casts.
            object[] payload = (object[])eb.MsgValue;
            long uuid = (long)payload[0];
            int rateAddValue = (int)payload[1];

            // Replies for any other hero are ignored.
            if (uuid != heroData.uuid) { return; }

            int currentValue = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_FATE_VALUE);
            int fateLevel = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_FATE_LEVEL);
            bool isMax = HeroManager.Singleton.GetHeroConfigTemplate.FateMaxLevel <= fateLevel;
            heroFateTemplate = HeroManager.Singleton.GetHeroFateTemplate(fateLevel);

            HeroConfigTemplate heroConfigTemplate = HeroManager.Singleton.GetHeroConfigTemplate;

            // Falls back to 1 when no template exists for this level, so the bar and the percent
            // below still have a denominator.
            int maxValue = heroFateTemplate != null ? heroFateTemplate.MaxFateValue : 1;
            progressBar.CurrentValue = currentValue;
            progressBar.MaxValue = maxValue;

            currentLevelLabel.text = Lang.GetValue(MoudleName.heroWindow, "destinyLevel", fateLevel);
            targetLabel.text = Lang.GetValue(MoudleName.heroWindow, "destinyLevel", fateLevel + 1);

            canLevelObj.SetActive(!isMax);
            maxTipeLabel.gameObject.SetActive(isMax);

            // The current bonus is (level - 1) times FatePercent. For example, level 3 with
            // FatePercent 5 gives +10% now and +15% as the target.
            double value = (fateLevel - 1) * heroConfigTemplate.FatePercent;
            hpItem.CurrentValue = value;
            atkItem.CurrentValue = value;
            phyItem.CurrentValue = value;
            magicItem.CurrentValue = value;

            // A target of 0 at max level hides the target label through the TargetValue setter.
            double targetValue = isMax ? 0 : ((fateLevel) * heroConfigTemplate.FatePercent);
            hpItem.TargetValue = targetValue;
            atkItem.TargetValue = targetValue;
            phyItem.TargetValue = targetValue;
            magicItem.TargetValue = targetValue;

            SkillTemplate skillTemplate = null;
            SkillTemplate targetSkillTemplate = null;
            // Skill ids are indexed by level: level 1 uses index 0 for the current skill and index
            // 1 for the next. When the list has no entry for the next level, the target stays
            // null, its text is empty and its label is hidden.
            if (heroTemplate.FateSkillIds.Count > fateLevel - 1)
            {
                skillTemplate = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateSkillIds[fateLevel - 1]);
            }

            if (heroTemplate.FateSkillIds.Count > fateLevel)
            {
                targetSkillTemplate = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateSkillIds[fateLevel]);
            }

            skill0.IsActive = !(skillTemplate == null);
            skill0.CurrentContent = skillTemplate != null ? skillTemplate.Name : string.Empty;
            skill0.TargetContent = targetSkillTemplate != null ? targetSkillTemplate.Name : string.Empty;

            skillTemplate = null;
            targetSkillTemplate = null;
            // Same lookup as above, run on the combined-skill list.
            if (heroTemplate.FateCombinSkillIds.Count > fateLevel - 1)
            {
                skillTemplate = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateCombinSkillIds[fateLevel - 1]);
            }

            if (heroTemplate.FateCombinSkillIds.Count > fateLevel)
            {
                targetSkillTemplate = SkillManager.Singleton.GetSkillTemplate(heroTemplate.FateCombinSkillIds[fateLevel]);
            }

            skill1.IsActive = !(skillTemplate == null);
            skill1.CurrentContent = skillTemplate != null ? skillTemplate.Name : string.Empty;
            skill1.TargetContent = targetSkillTemplate != null ? targetSkillTemplate.Name : string.Empty;

            haveCount = ItemManager.Singleton.GetItemCountByTemplateId(heroConfigTemplate.FateItemId, ItemManager.ItemType.NormalItem);
            needCostCount = (heroFateTemplate != null ? heroFateTemplate.PerCostCount : 0);

            haveItem.SetData(1002, true, haveCount, false);
            costItem.SetData(1002, false, needCostCount, false);

            // Progress as a percentage. For example, 30 of 100 gives 30.
            float percent = (float)currentValue / maxValue * 100;
            string destiny = string.Empty;
            // starNum starts at 2 and rises once for each ratio band passed. With bands whose
            // UpBound is 20, 50 and 100 and a percent of 30, the first band is skipped (starNum 3)
            // and the second matches, so its Desc is shown in the colour for 3. If no band
            // matches, destiny stays empty and starNum ends at 2 plus the band count.
            int starNum = 2;

            if (heroFateTemplate != null)
            {
                foreach (HeroFateRatio item in heroFateTemplate.HeroFateRatios)
                {
                    if (percent <= item.UpBound)
                    {
                        destiny = item.Desc;
                        break;
                    }
                    starNum++;
                }
            }


            destiny = Lang.GetValue(MoudleName.heroWindow, "destinyTip2",
                ColorType.GetColorByStar(starNum, destiny));
            // Wraps the tip in an NGUI colour tag; the closing [-] restores the previous colour.
            destinyTipLabel.text = string.Format("[{0}]{1}[-]", "ffa966", destiny);

            if (isClickFate)
            {
                // The level went up since the click, so the detail window is hidden and the
                // success window is toggled. The long-press handler is re-registered, the same
                // pair of calls OnDestinyUp makes when items run short.
                if (fateLevel > clickFateLevel)
                {
					UIView.RemoveMouseLongPressEvent(upBtn.gameObject, OnLongPress);
					UIView.AddMouseLongPressEvent(upBtn.gameObject, OnLongPress);

                    WindowManager.HideWindow(WindowType.WINDOW_HERO_DETAIL,false,false);
                    WindowManager.ToggleView(WindowType.WINDOW_DESTINY_SUCCESS);
					
                    // isClickFate is cleared only here. On a reply without a level-up it stays
                    // true, and OnDestinyUp sets it again on each press.
                    isClickFate = false;
                }
                else
                {
                    //开气泡
                    TipManager.Instance.ReleaseBubble();
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "fateAdd", rateAddValue));

                    // Each reply without a level-up spawns a new child under effectTrans, plays
                    // the effect on it and tweens it 300 units up. The tween takes 0.3s after a
                    // long press and 0.5s after a click. When it finishes, the child is hidden and
                    // both the effect and the object are destroyed, so repeated presses don't pile
                    // up objects.
                    GameObject childTrans = NGUITools.AddChild(effectTrans.gameObject);
                    UIEffect uiEffect = new UIEffect(childTrans.transform);
                    uiEffect.Load("eff_512_wjtianming", UIEffect.EffectLayerType.TransparentFX);
                    // Render queue 4600 for the effect's shader.
                    uiEffect.SetShaderRenderQueue(4600);
                    childTrans.SetActive(true);

                    TweenPosition tween = TweenPosition.Begin(childTrans,isLongPress?0.3f:0.5f, new Vector3(0, 300));
                    tween.AddOnFinished(() =>
                    {
                        childTrans.gameObject.SetActive(false);
                        uiEffect.CustomDestroy(0);
                        GameObject.Destroy(childTrans);
                    });
                    
                }
            }
        }

        private void OnClickUp(object sender, EventArgs e)
        {
            isLongPress = false;
            OnDestinyUp();
        }

        private void OnLongPress(object sender, EventArgs e)
        {
            isLongPress = true;
            OnDestinyUp();
        }

        void OnDestinyUp() {
            // Captured before the request is sent, so the reply can tell whether the level rose.
            clickFateLevel = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_FATE_LEVEL);
            // Compares the counts cached from the last reply. Without enough items, it shows a
            // bubble and opens the item's source list instead of sending a request.
            if (haveCount < needCostCount)
            {
                //开气泡
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "fateRockShort"));
				
				UIView.RemoveMouseLongPressEvent(upBtn.gameObject, OnLongPress);
				UIView.AddMouseLongPressEvent(upBtn.gameObject, OnLongPress);
                //打开天命石来源
                WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item,
                     HeroManager.Singleton.GetHeroConfigTemplate.FateItemId, 0);
            }
            else
            {
                // The flag is set before sending, so the resulting reply runs the level-up or
                // bubble branch.
                isClickFate = true;
                HeroCGMessage.CG_USE_FATE_ITEM(heroData.uuid);
            }
        }
    }


    /// <summary>
    /// Wraps an existing row object set as ViewRoot in the constructor; its three labels are looked
    /// up in OnInitComponents.
    /// </summary>
    class UIDestinyAttrItem : UIView
    {
        private UILabel titleLabel;
        private UILabel currentValueLabel;
        private UILabel targetValueLabel;

        public UIDestinyAttrItem(GameObject obj)
            : base()
        {
            this.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            currentValueLabel = this.FindChildComponent<UILabel>("Label_CurrentValue");
            targetValueLabel = this.FindChildComponent<UILabel>("Label_TargetValue");
        }

        public string Title
        {
            set { titleLabel.text = value; }
        }

        /// <summary>
        /// Accepts any object and formats it as a signed percent, so 10 becomes "+10%".
        /// CurrentContent writes the same label without the formatting, which the skill rows use
        /// for names.
        /// </summary>
        public object CurrentValue
        {
            set { currentValueLabel.text = string.Format("+{0}%", value); ; }
        }

        public string CurrentContent
        {
            set { currentValueLabel.text = value; }
        }

        /// <summary>
        /// A value of exactly 0 hides the label instead of showing "+0%".
        /// </summary>
        public double TargetValue
        {
            set
            {
                targetValueLabel.text = string.Format("+{0}%", value);
                this.targetValueLabel.gameObject.SetActive(value != 0);
            }
        }

        /// <summary>
        /// A null or empty name hides the target label, which is what happens when no next-level
        /// skill exists.
        /// </summary>
        public string TargetContent
        {
            set
            {
                this.targetValueLabel.text = value;
                this.targetValueLabel.gameObject.SetActive(!string.IsNullOrEmpty(value));
            }
        }
    }
}
