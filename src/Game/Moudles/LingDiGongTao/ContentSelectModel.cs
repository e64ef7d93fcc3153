/*
 * Builds the panel where the player, after picking a hero for a territory, chooses patrol type and
 * duration, sees the cost and possible drops, and starts the patrol. SetData resets the panel to
 * the normal type and first time slot, rebuilds the hero's preview model and schedules an effect
 * and the stage's cry line. Type and time changes both go through UpdatePatrol, which refreshes
 * patrolCostTemplate and patrolCost. SetRewardList and OnClickStart read those two fields, so
 * UpdatePatrol must have run before them. Starting sends the patrol request only after a
 * confirmation dialog.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class ContentSelectModel:UIWindow
    {
        private DropInfosDisplay rewarDisplay;

        /// <summary>
        /// 巡逻时间
        /// </summary>
        private SelectMenu timeSelectMenu;
        /// <summary>
        /// 巡逻方式
        /// </summary>
        private UILabel patrolTypeLabel;
        private SimpleLabel costLabel;
        private SimpleButton startBtn;

        /// <summary>
        /// 巡逻类型
        /// </summary>
        private int patrolType;
        /// <summary>
        /// Duration slot counted from 1: the time menu's SelectIndex plus one, later cast to
        /// LingDiManager.PatrolTimeType.
        /// </summary>
        private int patrolTimeType;

        private LingdiTemplate lingdiTemplate;
        private LingdiPatrolTemplate patrolTemplate;
        /// <summary>
        /// Cost row for the current duration, replaced by UpdatePatrol; it also supplies the total
        /// patrol time and the hero chip counts.
        /// </summary>
        private LingdiPatrolCostTemplate patrolCostTemplate;
        /// <summary>
        /// Price for the current type and duration: CostKey picks the currency icon and CostVal the
        /// amount.
        /// </summary>
        private PatrolCost patrolCost;

        private GameObject modelRoot;
        private UITexture bodyTexture;
        private UIRenderModel modelChar;

        private GameObject tipObj;
        private UILabel modelTipLabel;

        /// <summary>
        /// Click area over the model; clicking it opens the hero selection window.
        /// </summary>
        private UIWidget modleUiWidget;

        private Assets.Scripts.Core.World.RenderUI.UIEffect dropEffect;
        private Assets.Scripts.Core.World.RenderUI.UIEffect heroEffect;

        public ContentSelectModel()
        {
            this.Load("LingDiGongTao/Content_SelectModel");
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Reward items are built at size 92, the same size later given to the hero fragment
            // item in SetRewardList.
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, Assets.Scripts.Game.Moudles.Reward.RewardStyle.Normal, 92);
            timeSelectMenu = FindChildComponent<SelectMenu>("SelectMenu_Time");
            // Every duration change reprices the patrol and rebuilds the reward list.
            timeSelectMenu.OnChange += OnChangeTime;
            patrolTypeLabel = FindChildComponent<UILabel>("Label_SelectModel");
            costLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Cost");
            startBtn = FindChildComponent<SimpleButton>("SimpleButton_Start");

            modelRoot = FindChild("Model");
            bodyTexture = FindChildComponent<UITexture>("Body");
            modelTipLabel = FindChildComponent<UILabel>("Label_ModelTip");
            tipObj = FindChild("Sprite_TipBg");
            // The cry tip stays hidden until SetData's one second delayed callback fills and shows
            // it.
            tipObj.SetActive(false);

            dropEffect = new Assets.Scripts.Core.World.RenderUI.UIEffect(FindChild("UIEffect_Drop").transform);
            heroEffect = new Assets.Scripts.Core.World.RenderUI.UIEffect(FindChild("UIEffect_Hero").transform);

            modleUiWidget = FindChildComponent<UIWidget>("Mask_Model");

            costLabel.Title = Lang.GetValue(MoudleName.lingdi, "patrolNeedCost");
            startBtn.Label = Lang.GetValue(MoudleName.lingdi, "startPatrol");
            UIView.AddMouseClickEvent(startBtn.gameObject, OnClickStart);
            AddChildMouseClickEvent("SelectModel", OnClickSelectMode);
            UIView.AddMouseClickEvent(modleUiWidget.gameObject, OnModelUiWidgetClick);  

            // Registers the start button with UIModelLocator under the key btn_lingdistart,
            // pointing at the same OnClickStart handler.
            UIModelLocator.Singleton.AddUI("btn_lingdistart", new UIPointObject(startBtn.gameObject, OnClickStart));
        }

        /// <summary>
        /// Resets the panel for a newly chosen hero. The lingdiInfoData argument is not read here;
        /// the hero comes from LingDiManager.selectHeroTemplateId, so that must be set before this
        /// runs.
        /// </summary>
        internal void SetData(LingdiInfoData lingdiInfoData, LingdiTemplate lingdiTemplate)
        {
            this.lingdiTemplate = lingdiTemplate;
            // Slot 1 matches menu index 0 set below, so the field and the menu agree;
            // SetPatrolType then prices the patrol with these values.
            patrolTimeType = 1;
            SetPatrolType(LingDiManager.PatrolType.normal);
            timeSelectMenu.SelectIndex = 0;

            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(LingDiManager.Singleton.selectHeroTemplateId);
            
            // Stops any position tween on the model root so the preview stays in place while
            // shown.
            TweenPosition tweenPosition = modelRoot.GetComponent<TweenPosition>();
            if (tweenPosition != null)
            {
                tweenPosition.enabled = false;
            }
            modelRoot.SetActive(true);
            // An existing model may still carry a rotation; zeroing it before handing it back to
            // CreateModel makes it face forward again.
            if (modelChar!=null)
            {
                modelChar.model.obj.transform.localEulerAngles=new Vector3(0,0,0);
            }
            modelChar = LingDiManager.CreateModel(modelChar,heroTemplate.Model, bodyTexture,"show");

            // The drop effect is hidden now and switched on 0.2 s later, when it is loaded with
            // render queue 3100 and the model starts its stand animation.
            dropEffect.IsActive = false;
            GameUtils.DelayExcute(0.2f, () => 
            {
                dropEffect.IsActive = true;
                dropEffect.Load("eff_548_yingxiongcx", Assets.Scripts.Core.World.RenderUI.UIEffect.EffectLayerType.UI, false, 0.44f);
                dropEffect.SetShaderRenderQueue(3100, false);
                modelChar.PlayAnim("stand");
            });

            tipObj.SetActive(false);
            heroEffect.IsActive = false;
            // After one second the tip shows the Cry text of the raid stage found through
            // lingdiTemplate.StageId.
            GameUtils.DelayExcute(1, () =>
            {
                RaidStageTemplate raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(lingdiTemplate.StageId);
                modelTipLabel.text = raidStageTemplate.Cry;
                tipObj.SetActive(true);
            }); 
        }

        private void OnClickSelectMode(object sender,EventArgs e)
        {
            // SetPatrolType is passed as the callback that receives the chosen type.
            WindowSelectPartolWay.Open(SetPatrolType);
        }
        /// <summary>
        /// 点击模型mask切换动作ui
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnModelUiWidgetClick(object sender,EventArgs e)
        {
            if (modelChar!=null)
            {
                // Only switches when a model exists, that is after SetData has run at least once.
                WindowManager.CurrentWindow = WindowType.WINDOW_CITY_SELECT_HERO;
            }
        }

        /// <summary>
        /// Stores the type as int for the request and the cost lookup, shows its name and reprices;
        /// the reward list is not rebuilt because SetRewardList does not depend on the type.
        /// </summary>
        private void SetPatrolType(LingDiManager.PatrolType type)
        {
            patrolType = (int)type;
            patrolTemplate=LingDiManager.Singleton.GetLingdiPatrolTemplate(type);

            patrolTypeLabel.text = patrolTemplate.PatrolName;

            UpdatePatrol();
        }
        private void OnChangeTime()
        {
            // Example: menu index 2 gives duration slot 3.
            patrolTimeType = timeSelectMenu.SelectIndex + 1;
            UpdatePatrol();
            SetRewardList();
        }

        private void UpdatePatrol()
        {
            // The cost template depends only on duration; the final price combines it with the
            // patrol type.
            patrolCostTemplate = LingDiManager.Singleton.GetLingdiPatrolCostTemplate((LingDiManager.PatrolTimeType)patrolTimeType);
            patrolCost = LingDiManager.Singleton.GetPatrolCost(patrolCostTemplate, (LingDiManager.PatrolType)patrolType);
            costLabel.IconName = MoneyType.GetMoneySpriteName(patrolCost.CostKey);
            costLabel.Content = patrolCost.CostVal.ToString();
        }

        /// <summary>
        /// Joins the territory's two display reward tables, DisplayDropMingjiang first and
        /// DisplayDropTechan second, into one list, then appends a hero fragment item for the
        /// selected hero.
        /// </summary>
        private void SetRewardList()
        {
            List<RewardInfo> data = new List<RewardInfo>();
            RewardTemplate reward = RewardManager.Instance.GetRewardTemplateById(lingdiTemplate.DisplayDropMingjiang);
            data.AddRange(reward.Rewards);
            reward = RewardManager.Instance.GetRewardTemplateById(lingdiTemplate.DisplayDropTechan);
            data.AddRange(reward.Rewards);

            // Clearing first stops items from an earlier duration from piling up in the grid.
            rewarDisplay.Clear();
            rewarDisplay.ShowDrops(data);

            //添加碎片奖励
            UIRewardItem item = new UIRewardItem(rewarDisplay.Grid.transform,true,false,RewardStyle.Normal,true);
            item.SetSize(92);
            item.SetData(RewardConstent.RewardType.HeroFragmet, LingDiManager.Singleton.selectHeroTemplateId);
            UIHeroDropItem heroDropItem = new UIHeroDropItem();
            heroDropItem.Show(item.ViewRoot.transform);
            int min = patrolCostTemplate.BaseHeroChipCount;
            // A max of 0 tells UIHeroDropItem to show a single count. Example: BaseHeroChipCount 2
            // with a positive ExtraHeroChipDropRate shows x(2~3); with rate 0 it shows x2.
            int max = patrolCostTemplate.ExtraHeroChipDropRate > 0 ? min + 1 : 0;
            heroDropItem.SetData(min, max);
            item.ViewRoot.name = "000"; //排序到后面
            // Asks the grid to lay out its children again on its next update, so the fragment item
            // added after ShowDrops is placed too.
            rewarDisplay.Grid.repositionNow = true;
        }

        /// <summary>
        /// 开始巡逻
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickStart(object sender, EventArgs e)
        {
            // Cost key 14 is checked against the endurance property; when that is too low, the shop
            // opens and no request is sent.
            if (patrolCost.CostKey == 14 && patrolCost.CostVal > PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ENDURANCE))
            {
                // 如果提示进入积分商店
                Moudles.Shop.WindowSimpleShop.OpenWindowBuyItem(2);
                return;
            }

            // Same currency icon lookup as the cost label, passed to the confirmation dialog.
            string spriteName = MoneyType.GetMoneySpriteName(patrolCost.CostKey);
            // The confirmation text is filled from the cost value, total patrol time and patrol
            // name; cancelling does nothing.
            TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.lingdi, "commitPatrol", patrolCost.CostVal, patrolCostTemplate.PatrolTotalTime, patrolTemplate.PatrolName), true, isOk =>
                {
                    if (isOk)
                    {
                        // The request carries hero template id, territory id, type and the
                        // duration slot; the GC_LINGDI_PATROL reply is handled by WindowCityInfo,
                        // which redraws.
                        LingdiCGMessage.CG_LINGDI_PATROL(LingDiManager.Singleton.selectHeroTemplateId, lingdiTemplate.Id, patrolType, patrolTimeType);
                        //播放动画
                        heroEffect.IsActive = true;
                        heroEffect.Load("eff_547_xunluokuai", Assets.Scripts.Core.World.RenderUI.UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                        dropEffect.SetShaderRenderQueue(3300, false);
                        // Hides the hero model while the effect plays; SetData turns the root on
                        // again the next time the panel is filled.
                        modelRoot.SetActive(false);

                        // The effect object is switched off again one second after it starts.
                        GameUtils.DelayExcute(1, () => { heroEffect.IsActive = false; });
                    }
                }, moneySpriteName: spriteName);
        }

    }
}
