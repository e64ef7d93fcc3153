/*
 * Shows a hero's break panel: current and next-stage attributes, the skill unlocked next, the
 * item, card and silver costs, and the required level. OnInitComponents binds the prefab's
 * children once. SetData stores the hero and runs Refresh, which fills every widget and also sets
 * needHeroLevel, canCostRock and canCostCard. OnClickBreak reads those three fields to decide
 * whether to send the improve request. Notifications for the shown hero's uuid either refresh the
 * panel or, on success, fly effects across it before switching to the success window.
 * OnInitComponents adds the two notification subscriptions and OnDestroy removes them.
 */
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using Assets.Scripts.Game;
using static CSS;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 英雄突破界面
    /// </summary>
    class HeroDetailBreak : UIWindow
    {
        /// <summary>
        /// 当前英雄信息
        /// </summary>
        private HeroData heroData;

        /// <summary>
        /// 当前英雄模板
        /// </summary>
        private HeroTemplate heroTemplate;

        /// <summary>
        /// 当前英雄等级
        /// </summary>
        private UILabel currentHeroLabel;

        /// <summary>
        /// 目标英雄等级
        /// </summary>
        private UILabel targetHeroLabel;

        /// <summary>
        /// 显示满阶提示
        /// </summary>
        private UILabel maxTipeLabel;

        /// <summary>
        /// 生命
        /// </summary>
        private UIHeroUpAttrItem hpAttr;

        /// <summary>
        /// 攻击
        /// </summary>
        private UIHeroUpAttrItem atkAttr;

        /// <summary>
        /// 物防
        /// </summary>
        private UIHeroUpAttrItem phyDefAttr;

        /// <summary>
        /// 魔防
        /// </summary>
        private UIHeroUpAttrItem magicDefAttr;

        /// <summary>
        /// 要解锁的技能标题
        /// </summary>
        private UILabel skillTitleLabel;

        /// <summary>
        /// 要解锁的技能名称
        /// </summary>
        private UILabel skillNameLabel;

        /// <summary>
        /// 要解锁的技能描述
        /// </summary>
        private UILabel skillDescLabel;

        /// <summary>
        /// 消耗项列表(卡牌和资材物品)
        /// </summary>
        private List<UIHeroUpCostItem> costItemList;

        /// <summary>
        /// 加载完整回调
        /// </summary>
        /// <param name="LoadComplete"></param>
        public void Init(Action<GameObject> LoadComplete)
        {
            // Hands the prefab path and the caller's callback to the base Load; the callback
            // receives the loaded GameObject.
            Load("Hero/Content_Break", LoadComplete);
        }

        /// <summary>
        /// Builds nothing here; the view comes from the Load call in Init.
        /// </summary>
        public HeroDetailBreak()
        {

        }

        /// <summary>
        /// 你拥有
        /// </summary>
        private UIHeroUpProductItem haveGoldItem;

        /// <summary>
        /// 你需要
        /// </summary>
        private UIHeroUpProductItem costGoldItem;

        /// <summary>
        /// 突破按钮
        /// </summary>
        private SimpleButton wakeUpBtn;

        /// <summary>
        /// 需要主角等级说明
        /// </summary>
        private UILabel needTitleLabel;

        /// <summary>
        /// 需要主角等级
        /// </summary>
        private UILabel needValueLabel;

        /// <summary>
        /// 突破需要主角等级
        /// </summary>
        private int needHeroLevel = 0;

        /// <summary>
        /// 是否能突破后所有选中的卡牌
        /// </summary>
        private bool canCostCard;

        /// <summary>
        /// 是否能消耗完物品
        /// </summary>
        private bool canCostRock;

        /// <summary>
        /// 面板2显示突破成功的特效 
        /// </summary>
        private UIEffect uiEffect1;

        /// <summary>
        /// Second flying effect, used only when the card cost slot is showing during the success
        /// animation.
        /// </summary>
        private UIEffect uiEffect2;


        /// <summary>
        /// Every lookup depends on the child names in the Content_Break prefab matching these
        /// strings exactly.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            currentHeroLabel = FindChildComponent<UILabel>("Label_CurrentHero");
            targetHeroLabel = FindChildComponent<UILabel>("Label_TargetHero");
            maxTipeLabel = FindChildComponent<UILabel>("Label_MaxTip");

            hpAttr = new UIHeroUpAttrItem(FindChild("Attr0_Hp"));
            atkAttr = new UIHeroUpAttrItem(FindChild("Attr1_Atk"));
            phyDefAttr = new UIHeroUpAttrItem(FindChild("Attr2_PhyDefense"));
            magicDefAttr = new UIHeroUpAttrItem(FindChild("Attr3_MagicDefense"));

            skillTitleLabel = FindChildComponent<UILabel>("Label_AddSkillTitle");
            skillNameLabel = FindChildComponent<UILabel>("Label_AddSkillName");
            skillDescLabel = FindChildComponent<UILabel>("Label_AddSkillDesc");

            // Titles depend only on the property kind, not on the hero, so they are set once here
            // rather than in Refresh.
            hpAttr.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_HP);
            atkAttr.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_ATK);
            phyDefAttr.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_PHY_DEFENCE);
            magicDefAttr.Title = PropertiesType.GetNameByKey(RoleProperties.HERO_MAGIC_DEFENCE);

            costItemList = new List<UIHeroUpCostItem>();
            // Exactly two cost slots, CostItem1 and CostItem2; Refresh treats index 0 as the
            // material item and index 1 as hero cards.
            for (int i = 1; i <= 2; i++)
            {
                UIHeroUpCostItem item = new UIHeroUpCostItem(FindChild("CostItem" + i));
                costItemList.Add(item);
            }

            haveGoldItem = new UIHeroUpProductItem(FindChild("Have_Gold"));
            costGoldItem = new UIHeroUpProductItem(FindChild("Cost_Gold"));

            needTitleLabel = FindChildComponent<UILabel>("Label_NeedTitle");
            needValueLabel = FindChildComponent<UILabel>("Label_NeedValue");
            needTitleLabel.text = Lang.GetValue(MoudleName.heroWindow, "breakNeedLevel");

            wakeUpBtn = FindChildComponent<SimpleButton>("SimpleButton_WakeUp");
            wakeUpBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnBreak");

            uiEffect1 = new UIEffect(FindChild("UIEffect1").transform);
            uiEffect2 = new UIEffect(FindChild("UIEffect2").transform);

             // The same handler is also registered under "btn_heroimprove" below, so both routes
             // run the same checks.
             UIView.AddMouseClickEvent(wakeUpBtn.gameObject, OnClickBreak);


            // Both handlers ignore messages whose MsgValue is not the uuid of the hero shown here.
            NotificationManager.Instance.Subscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.Subscribe("GC_HERO_IMPROVE_SUCC", GC_HERO_IMPROVE_SUCC);

            // Registers the break button and its click handler in UIModelLocator under the key
            // "btn_heroimprove", so it can be looked up by that key.
            UIModelLocator.Singleton.AddUI("btn_heroimprove", new UIPointObject((wakeUpBtn.gameObject), OnClickBreak));

        }

        /// <summary>
        /// Removes the same two subscriptions added in OnInitComponents, with the same names and
        /// handlers.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_HERO_PROPERTY_CHANGED", GC_HERO_PROPERTY_CHANGED);
            NotificationManager.Instance.UnSubscribe("GC_HERO_IMPROVE_SUCC", GC_HERO_IMPROVE_SUCC);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void Refresh()
        {
            int currentImproveLevel = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_IMPROVE_LEVEL);
            int currentHeroLevel = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL);
            // Improve levels index ImproveAddtionProp, so the last index is the top stage; with
            // Count 6, levels 0 to 5 exist and level 5 is max.
            bool isMaxLevel = (currentImproveLevel >= (heroTemplate.ImproveAddtionProp.Count - 1)) ? true : false;
            var currentImproveTemp = heroTemplate.ImproveAddtionProp[currentImproveLevel];
            // At max a new ImproveAddtionTemp stands in for the next stage so the formulas below
            // still run; the next values it yields are not shown, because SetAddValue receives
            // !isMaxLevel.
            var nextImproveTemp = isMaxLevel ? new ImproveAddtionTemp() : heroTemplate.ImproveAddtionProp[currentImproveLevel + 1];

            // These defaults remain when the hero is at max or no template is found, leaving both
            // cost slots hidden and silver cost 0.
            List<CostTemp> costTemp = new List<CostTemp>();
            int costCardCount = 0;
            int costGold = 0;
            bool isPlayerHero = HeroManager.Singleton.IsPlayerHero(heroData);
            // The player's own hero uses the leader template keyed by star and next level, gated
            // by MinLeaderLevel; it sets no card cost, so costCardCount stays 0 and slot 1 stays
            // hidden.
            if (isPlayerHero)
            {
                var template = isMaxLevel ? null : HeroManager.Singleton.GetLeaderImproveTemplate(heroTemplate.Star, currentImproveLevel + 1);
                if (template != null)
                {
                    costTemp = template.CostTemp;
                    costGold = template.CostSilver;
                    needHeroLevel = template.MinLeaderLevel;
                }
            }
            else
            {
                // Other heroes use the hero template, which adds a count of card copies to consume
                // and is gated by MinHeroLevel.
                var template = isMaxLevel ? null : HeroManager.Singleton.GetHeroImproveTemplate(heroTemplate.Star, currentImproveLevel + 1);
                if (template != null)
                {
                    costTemp = template.CostTemp;
                    costCardCount = template.CostCardsCount;
                    costGold = template.CostSilver;
                    needHeroLevel = template.MinHeroLevel;
                }
            }

            // The target label is built even at max but is hidden there, and maxTipeLabel shows in
            // its place.
            currentHeroLabel.text = HeroManager.Singleton.GetHeroName(currentImproveLevel, heroTemplate.Name, isPlayerHero);
            targetHeroLabel.text = HeroManager.Singleton.GetHeroName(currentImproveLevel + 1, heroTemplate.Name, isPlayerHero);
            maxTipeLabel.gameObject.SetActive(isMaxLevel);
            targetHeroLabel.gameObject.SetActive(!isMaxLevel);

            // Each attribute is base + stage addition + per-level growth × (level − 1). Example:
            // InitHp 1000, AddtionHp 200, LevelAddHp 30, level 10 gives 1000 + 200 + 270 = 1470;
            // the cast to int drops any fraction.
            double hpV = (heroTemplate.InitHp + currentImproveTemp.AddtionHp + currentImproveTemp.LevelAddHp * (currentHeroLevel - 1));
            double hpV2 = (heroTemplate.InitHp + nextImproveTemp.AddtionHp + nextImproveTemp.LevelAddHp * (currentHeroLevel - 1));
            hpAttr.CurrentValue = ((int)hpV).ToString();
            hpAttr.SetAddValue((int)hpV2, !isMaxLevel);

            // hpV and hpV2 are reused for attack, physical and magic defense with the same
            // formula.
            hpV = (heroTemplate.InitAtk + currentImproveTemp.AddtionAtk + currentImproveTemp.LevelAddAtk * (currentHeroLevel - 1));
            hpV2 = (heroTemplate.InitAtk + nextImproveTemp.AddtionAtk + nextImproveTemp.LevelAddAtk * (currentHeroLevel - 1));
            atkAttr.CurrentValue = ((int)hpV).ToString();
            atkAttr.SetAddValue((int)hpV2, !isMaxLevel);

            hpV = (heroTemplate.InitPhyDef + currentImproveTemp.AddtionPhyDef + currentImproveTemp.LevelAddPhyDef * (currentHeroLevel - 1));
            hpV2 = (heroTemplate.InitPhyDef + nextImproveTemp.AddtionPhyDef + nextImproveTemp.LevelAddPhyDef * (currentHeroLevel - 1));
            phyDefAttr.CurrentValue = ((int)hpV).ToString();
            phyDefAttr.SetAddValue((int)hpV2, !isMaxLevel);

            hpV = (heroTemplate.InitMagDef + currentImproveTemp.AddtionMagDef + currentImproveTemp.LevelAddMagDef * (currentHeroLevel - 1));
            hpV2 = (heroTemplate.InitMagDef + nextImproveTemp.AddtionMagDef + nextImproveTemp.LevelAddMagDef * (currentHeroLevel - 1));
            magicDefAttr.CurrentValue = ((int)hpV).ToString();
            magicDefAttr.SetAddValue((int)hpV2, !isMaxLevel);

            // Looks up the passive skill tied to the next improve level; with none found all three
            // skill labels are blanked.
            var skillTemp = HeroManager.Singleton.GetPassiveSkillTemplate(heroTemplate, (currentImproveLevel + 1));
            if (skillTemp == null)
            {
                skillNameLabel.text = string.Empty;
                skillDescLabel.text = string.Empty;
                skillTitleLabel.text = string.Empty;
            }
            else
            {
                skillNameLabel.text = skillTemp.Name;
                skillDescLabel.text = skillTemp.Desc;
                skillTitleLabel.text = Lang.GetValue(MoudleName.heroWindow, "unlockSkill");
            }

            // Both flags start true each refresh, so a slot that is hidden never blocks the break
            // in OnClickBreak.
            int costItemCount = costItemList.Count;
            canCostCard = true;
            canCostRock = true;
            for (int i = 0; i < costItemCount; i++)
            {
                UIHeroUpCostItem item = costItemList[i];
                // Only costTemp[0] is shown and checked; any further entries in the list are not
                // displayed.
                if (i == 0 && costTemp != null && costTemp.Count > 0)
                {
                    var temp = costTemp[i];
                    item.IsActive = true;
                    ItemManager.ItemType itemType = ItemManager.Singleton.GetItemTypeByTemplateId(temp.CostItemId);
                    // Owned count comes from inventory by template id and type; canCostRock is
                    // required ≤ owned, e.g. need 5 and own 3 gives false.
                    int count = ItemManager.Singleton.GetItemCountByTemplateId(temp.CostItemId, itemType);
                    item.SetData(temp, count, RewardConstent.RewardType.Item);
                    canCostRock = (temp.CostCount <= count);
                }
                else if (i == 1 && costCardCount > 0)
                {
                    // Builds a cost entry for copies of this hero's own template id; the owned
                    // count comes from HeroDetailManager.GetCostCardCount.
                    item.IsActive = true;
                    CostTemp temp = new CostTemp();
                    temp.CostItemId = heroTemplate.Id;
                    temp.CostCount = costCardCount;
                    int currCardNum = HeroDetailManager.Singleton.GetCostCardCount(heroData);
                    item.SetData(temp, currCardNum, RewardConstent.RewardType.Hero);
                    canCostCard = costCardCount <= currCardNum;
                }
                else
                {
                    item.IsActive = false;
                }
            }
            // Owned silver comes from the player's CHARACTER_SILVER property and the needed silver
            // from the template; silver is not checked in OnClickBreak.
            haveGoldItem.SetData(3, true, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER));
            costGoldItem.SetData(3, false, costGold);

            needTitleLabel.gameObject.SetActive(!isMaxLevel);
            needValueLabel.gameObject.SetActive(!isMaxLevel);
            // Shown as "current/required", e.g. "25/30"; hidden along with its title at max.
            needValueLabel.text = string.Format("{0}/{1}", currentHeroLevel, needHeroLevel);
        }

        /// <summary>
        /// 设置英雄数据
        /// </summary>
        /// <param name="heroData"></param>
        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            // Must run after OnInitComponents, since Refresh writes to the bound widgets; hiding
            // both effects clears any left from an earlier success animation.
            this.heroData = heroData;
            this.heroTemplate = heroTemplate;
            uiEffect1.IsActive = false;
            uiEffect2.IsActive = false;
            Refresh();
        }

        /// <summary>
        /// MsgValue is cast to long, so these messages must carry a boxed long uuid.
        /// </summary>
        private void GC_HERO_PROPERTY_CHANGED(MessageObject eb)
        {
            if (heroData != null && heroData.uuid == (long)eb.MsgValue)
            {
                Refresh();
            }
        }

        private void GC_HERO_IMPROVE_SUCC(MessageObject eb)
        {
            if (heroData != null && heroData.uuid == (long)eb.MsgValue)
            {
                // Takes GuideManager's effect-stage lock; it is released in the first tween's
                // finish callback below.
                GuideManager.Singleton.EffectStageLock(true);

                AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnCardlevelup);

                // Effect 1 starts at (44, -113) and tweens over 0.5 s to (-325, -50); effect 2,
                // from (193, -113) to the same point, runs only when the card slot is active.
                uiEffect1.IsActive = true;
                uiEffect1.Load("eff_515_bwjinglian_gq", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect1.SetShaderRenderQueue(4600);
                uiEffect1.Transform.localPosition = new Vector3(44f, -113f);
                TweenPosition tp = TweenPosition.Begin(uiEffect1.Transform.gameObject, 0.5f, new Vector3(-325f, -50f));

                if (costItemList[1].IsActive)
                {
                    uiEffect2.IsActive = true;
                    uiEffect2.Load("eff_515_bwjinglian_gq", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                    uiEffect2.SetShaderRenderQueue(4600);
                    uiEffect2.Transform.localPosition = new Vector3(193f, -113f);
                    TweenPosition tp2 = TweenPosition.Begin(uiEffect2.Transform.gameObject, 0.5f, new Vector3(-325f, -50f));
                }

                // Completion hangs only on the first tween; both tweens last 0.5 s, so the
                // callback hides both effects together.
                tp.AddOnFinished(delegate()
                {
                    GuideManager.Singleton.EffectStageLock(false);
                    uiEffect1.IsActive = false;
                    uiEffect2.IsActive = false;
                    Refresh();
                    // After the refresh the hero detail window is hidden and the break success
                    // window opens; closing that window reopens the detail.
                    WindowManager.HideWindow(WindowType.WINDOW_HERO_DETAIL);
                    WindowManager.ToggleView(WindowType.WINDOW_BREAK_SUCCESS);
                });
            }
        }

        /// <summary>
        /// Checks run in order (level, material, cards), showing the first failing tip and
        /// returning; the flags and needHeroLevel come from the last Refresh.
        /// </summary>
        private void OnClickBreak(object sender, EventArgs e)
        {
            int currentHeroLevel = HeroManager.Singleton.GetHeroProperty(heroData, Assets.Scripts.Game.Constant.RoleProperties.HERO_LEVEL);
            if (currentHeroLevel < needHeroLevel)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "needLevelTip", needHeroLevel), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            if (!canCostRock)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "costRockShort"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            if (!canCostCard)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "costHeroShort"), null, Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            // Sends the improve request for this hero's uuid; the panel updates when the success
            // or property-change message returns.
            HeroCGMessage.CG_HERO_IMPROVE(heroData.uuid);
        }
    }
}
