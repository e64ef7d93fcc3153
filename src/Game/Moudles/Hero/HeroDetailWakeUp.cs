/*
 * Shows a hero's awakening panel. SetData stores the hero and asks the server for its awake state,
 * and the GC_HERO_AWAKE_INFO reply fills the current and next star and level labels, the equipment
 * slots, two cost slots and the silver display while setting the shortage flags. Item, awake-item
 * and silver notifications each redraw only their own part of the panel. The wake-up button checks
 * those flags and sends the awake request only when none is set; the server's next awake-info
 * reply then drives CheckLevelUp, which compares against the star, level and hero stats saved from
 * the previous reply to decide what feedback to play.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.awake;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class HeroDetailWakeUp : UIWindow
    {
        #region private fields

        private HeroData heroData;
        private HeroTemplate heroTemplate;

        private UILabel currentLevelLabel;

        private UILabel currentStarLabel;
        private UILabel targetStarLabel;
        private UILabel targetLevelLabel;
        private UILabel maxLevelLabel;
        private UILabel maxStarLabel;

        private UILabel infoLabel1;
        private UILabel infoLabel2;
        private UILabel infoLabel3;

        private List<UIHeroWakeEquipItem> equipList;
        private List<UIHeroUpCostItem> costItemList;

        private UIHeroUpProductItem haveGoldItem;
        private UIHeroUpProductItem costGoldItem;

        private SimpleButton wakeUpBtn;

        private GameObject normalRoot;
        private GameObject haveRoot;
        private GameObject maxRoot;

        /// <summary>
        /// Set by SetData and cleared at the end of CheckLevelUp, so the first awake-info reply
        /// after SetData only records the baseline and plays no success feedback.
        /// </summary>
        private bool isFirstShow;
        /// <summary>
        /// Star and level from the previous awake-info reply; CheckLevelUp compares the new values
        /// against them to choose between the success window (star rose) and the in-panel effects
        /// (level rose within the same star).
        /// </summary>
        private int lastWakeLevel;
        private int lastWakeStar;

        /// <summary>
        /// uiEffect1 and uiEffect2 tween toward one point and are hidden when the delay in
        /// CheckLevelUp ends, after which uiEffect plays the final effect.
        /// </summary>
        private UIEffect uiEffect;
        private UIEffect uiEffect1;

        private UIEffect uiEffect2;
        #endregion

        #region data fields

        /// <summary>
        /// True when the current awake star is 5 or more; it shows the max root, disables the
        /// button and makes the item and awake-item handlers return without redrawing.
        /// </summary>
        private bool isMaxStar;
        /// <summary>
        /// Shortage flags are cleared on each awake-info reply and set by UpdateAddAttrs,
        /// UpdateEquips, UpdateCost and UpdateSilver; OnClickWakeUp reports the first one set in
        /// the order level, equip, pill, card, silver.
        /// </summary>
        private bool isSilverShort;
        private bool isHeroLevelShort;
        /// <summary>
        /// Hero level the current awake step requires, stored only when the hero is below it.
        /// </summary>
        private int needLevel;
        private bool isEquipShort;
        private bool isPillShort;
        private bool isCardShort;

        private HeroAwakeTemplate currentHeroAwakeTemplate;
        private HeroAwakeBaseTemplate currentHeroAwakeBaseTemplate;
        /// <summary>
        /// Slotted item ids from the server, one per slot; a 0 at index i makes UpdateEquips set
        /// isEquipShort.
        /// </summary>
        private List<int> awakenItemIds;
        /// <summary>
        /// Id of the hero's current awake template, used to look up the next template and the next
        /// attribute bonus.
        /// </summary>
        private int awakeId;
        #endregion

        public HeroDetailWakeUp()
        {

        }

        public void Init(Action<GameObject> LoadComplete)
        {
            Load("Hero/Content_WakeUp", LoadComplete);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            normalRoot = FindChild("NormalRoot");
            haveRoot = FindChild("HaveRoot");
            maxRoot = FindChild("MaxRoot");

            currentStarLabel = FindChildComponent<UILabel>("Label_CurrentStar");
            currentLevelLabel = FindChildComponent<UILabel>("Label_CurrentLevel");
            targetStarLabel = FindChildComponent<UILabel>("Label_TargetStar");
            targetLevelLabel = FindChildComponent<UILabel>("Label_TargetLevel");
            maxLevelLabel = FindChildComponent<UILabel>("Label_MaxLevel");
            maxStarLabel = FindChildComponent<UILabel>("Label_MaxStar");
            infoLabel1 = FindChildComponent<UILabel>("Label_Info1");
            infoLabel2 = FindChildComponent<UILabel>("Label_Info2");
            infoLabel3 = FindChildComponent<UILabel>("Label_Info3");

            equipList = new List<UIHeroWakeEquipItem>();
            // Slots are bound by the child names EquipItem1 to EquipItem4, so the count here must
            // match the prefab and the loop in OnDestroy.
            for(int i = 0;i < 4;++i)
            {
                UIHeroWakeEquipItem equip = new UIHeroWakeEquipItem(FindChild("EquipItem" + (i + 1)));
                equipList.Add(equip);
            }

            costItemList = new List<UIHeroUpCostItem>();
            // Two cost slots: UpdateCost uses index 0 for the awake item and index 1 for copies of
            // this hero's card.
            for(int i = 0;i < 2;++i)
            {
                UIHeroUpCostItem costItem = new UIHeroUpCostItem(FindChild("CostItem" + (i + 1)));
                costItemList.Add(costItem);
            }

            haveGoldItem = new UIHeroUpProductItem(FindChild("Have_Gold"));
            costGoldItem = new UIHeroUpProductItem(FindChild("Cost_Gold"));

            uiEffect = new UIEffect(FindChild("UIEffect_LevelUp").transform);
            uiEffect1 = new UIEffect(FindChild("UIEffect1").transform);
            uiEffect2 = new UIEffect(FindChild("UIEffect2").transform);

            wakeUpBtn = FindChildComponent<SimpleButton>("SimpleButton_WakeUp");
            wakeUpBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnWakeUp");
            AddMouseClickEvent(wakeUpBtn.gameObject, OnClickWakeUp);

            AddChildMouseClickEvent("IconButton_Preview", OnClickPreview);
            AddChildMouseClickEvent("IconButton_Shop", OnClickShop);

            // Each subscription is undone in OnDestroy; both awake-item notification types share
            // one handler, and the silver key combines the property-change type with the silver
            // property.
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_AWAKE_INFO, GC_HERO_AWAKE_INFO);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_AWAKE_ITEM_UPDATE, GC_AWAKE_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_AWAKE_ITEM_ADD, GC_AWAKE_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, CHARACTER_SILVER);
        }

        /// <summary>
        /// Hides leftover effects from the previous hero and marks the next reply as a first show;
        /// the labels keep their old text until the GC_HERO_AWAKE_INFO reply arrives.
        /// </summary>
        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {
            this.heroData = heroData;
            this.heroTemplate = heroTemplate;

            uiEffect.IsActive = false;
            uiEffect1.IsActive = false;
            uiEffect2.IsActive = false;

            isFirstShow = true;
            HeroCGMessage.CG_HERO_AWAKE_INFO(heroData.uuid);
        }

        /// <summary>
        /// The payload is an object array of hero uuid, awake id and the list of slotted item ids.
        /// </summary>
        private void GC_HERO_AWAKE_INFO(MessageObject eb)
        {
            object[] datas = eb.MsgValue as object[];
            long uuid = (long)datas[0];
            awakeId = (int)datas[1];
            awakenItemIds = (List<int>)datas[2];

            // Replies for any other hero are ignored.
            if(uuid != heroData.uuid)
                return;
            
            currentHeroAwakeTemplate = HeroAwakeManager.Singleton.GetHeroAwakeTemplate(awakeId);
            currentHeroAwakeBaseTemplate = HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(currentHeroAwakeTemplate.AwakeBaseId);

            currentStarLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeStar", currentHeroAwakeBaseTemplate.AwakeStar);
            currentLevelLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeLevel", currentHeroAwakeBaseTemplate.AwakeLevel);

            // Needs the new base template loaded; it also saves the new star, level and stats as
            // the baseline for the next reply.
            CheckLevelUp();

            // Cleared before the Update methods run so each reply starts with no shortage.
            isSilverShort = false;
            isHeroLevelShort = false;
            isEquipShort = false;
            isPillShort = false;
            isCardShort = false;

            // Star 5 is the cap: a base template with AwakeStar 5 hides the cost widgets and
            // disables the button.
            isMaxStar = currentHeroAwakeBaseTemplate.AwakeStar >= 5;
            wakeUpBtn.isEnabled = !isMaxStar;

            int costSilver = 0;

            if(!isMaxStar)
            {
                HeroAwakeTemplate nextAwakeTemplate = HeroAwakeManager.Singleton.GetNextAwakeTemplate(awakeId);
                HeroAwakeBaseTemplate nextAwakenBaseTemplate = HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(nextAwakeTemplate.AwakeBaseId);

                targetStarLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeStar", nextAwakenBaseTemplate.AwakeStar);
                targetLevelLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeLevel", nextAwakenBaseTemplate.AwakeLevel);

                costSilver = currentHeroAwakeBaseTemplate.CostCurrencyValue;
                UpdateAddAttrs();
                UpdateEquips();
                UpdateCost();

                normalRoot.SetActive(true);
                haveRoot.SetActive(true);
                maxRoot.SetActive(false);
            }
            else
            {
                // At the cap the labels show a fixed star 5 and level 0, and every equipment slot
                // is shown locked.
                maxStarLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeStar", 5);
                maxLevelLabel.text = Lang.GetValue(MoudleName.heroWindow, "wakeLevel", 0);
                
                normalRoot.SetActive(false);
                haveRoot.SetActive(false);
                maxRoot.SetActive(true);

                for(int i = 0, imax = equipList.Count; i < imax; ++i)
                {
                    UIHeroWakeEquipItem item = equipList[i];
                    item.IsActive = true;
                    item.isLock = true;
                }
            }

            // Runs in both branches; at max star the cost is 0, so isSilverShort ends up false.
            UpdateSilver();
        }

        /// <summary>
        /// When the hero meets the awake step's level requirement, shows the next step that grants
        /// a bonus and that bonus; otherwise shows only the requirement and sets the level
        /// shortage.
        /// </summary>
        private void UpdateAddAttrs()
        {
            if(HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_LEVEL) >= currentHeroAwakeBaseTemplate.AwakeHeroLevel)
            {
                int attAddType;
                HeroAwakeTemplate nextTemplate = HeroAwakeManager.Singleton.GetNextAttrAdd(awakeId, out attAddType);

                // A null template means no later step adds attributes, so both info labels are
                // cleared.
                if(nextTemplate != null)
                {
                    HeroAwakeBaseTemplate nextBaseTemplate = HeroAwakeManager.Singleton.GetHeroAwakeBaseTemplate(nextTemplate.AwakeBaseId);

                    infoLabel1.text = Lang.GetValue(MoudleName.heroWindow, "wakeTo", nextBaseTemplate.AwakeStar, nextBaseTemplate.AwakeLevel);
                    infoLabel2.text = string.Empty;

                    // Type 1 shows the first nonzero flat bonus in the order hp, attack, physical
                    // defense, magic defense, e.g. hp 0 and attack 120 shows wakeExtraAtk with
                    // 120; type 2 shows the percent hp value; any other type leaves infoLabel2
                    // empty.
                    if(attAddType == 1)
                    {
                        if(nextTemplate.AddExtraHpProps != 0)
                        {
                            infoLabel2.text = Lang.GetValue(MoudleName.heroWindow, "wakeExtraHp", nextTemplate.AddExtraHpProps);
                        }
                        else if(nextTemplate.AddExtraAtkProps != 0)
                        {
                            infoLabel2.text = Lang.GetValue(MoudleName.heroWindow, "wakeExtraAtk", nextTemplate.AddExtraAtkProps);
                        }
                        else if(nextTemplate.AddExtraPhyDefProps != 0)
                        {
                            infoLabel2.text = Lang.GetValue(MoudleName.heroWindow, "wakeExtraDef", nextTemplate.AddExtraPhyDefProps);
                        }
                        else if(nextTemplate.AddExtraMagDefProps != 0)
                        {
                            infoLabel2.text = Lang.GetValue(MoudleName.heroWindow, "wakeExtraDef", nextTemplate.AddExtraMagDefProps);
                        }
                    }
                    else if(attAddType == 2)
                    {
                        infoLabel2.text = Lang.GetValue(MoudleName.heroWindow, "wakeChildDesc", nextTemplate.AddPercentHpProps);
                    }
                }
                else
                {
                    infoLabel1.text = string.Empty;
                    infoLabel2.text = string.Empty;
                }

                infoLabel3.text = string.Empty;
            }
            else
            {
                infoLabel1.text = string.Empty;
                infoLabel2.text = string.Empty;
                infoLabel3.text = Lang.GetValue(MoudleName.heroWindow, "wakeNeedLevel", currentHeroAwakeBaseTemplate.AwakeHeroLevel);

                isHeroLevelShort = true;
                needLevel = currentHeroAwakeBaseTemplate.AwakeHeroLevel;
            }
        }

        /// <summary>
        /// Shows one slot per nonzero entry of the template's CostItemIds, passing the required id,
        /// the slotted id, the hero uuid and the slot index; other slots are hidden.
        /// </summary>
        private void UpdateEquips()
        {
            for(int i = 0, imax = equipList.Count; i < imax; ++i)
            {
                UIHeroWakeEquipItem item = equipList[i];
                if(currentHeroAwakeTemplate.CostItemIds.Count > i && currentHeroAwakeTemplate.CostItemIds[i] != 0)
                {
                    item.IsActive = true;

                    // A slot past the end of awakenItemIds is drawn with slotted id 0 and leaves
                    // isEquipShort as it is; only an explicit 0 in the list sets it.
                    if(awakenItemIds.Count > i)
                    {
                        if(awakenItemIds[i] == 0)
                        {
                            isEquipShort = true;
                        }
                        item.SetData(currentHeroAwakeTemplate.CostItemIds[i], awakenItemIds[i], heroData.uuid, i);
                    }
                    else
                    {
                        item.SetData(currentHeroAwakeTemplate.CostItemIds[i], 0, heroData.uuid, i);
                    }
                }
                else
                {
                    item.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Slot 0 shows the base template's awake item with the owned count from ItemManager, slot
        /// 1 shows this hero's card copies counted by HeroDetailManager, and a slot with no cost is
        /// hidden.
        /// </summary>
        private void UpdateCost()
        {
            for(int i = 0, imax = costItemList.Count; i < imax; ++i)
            {
                UIHeroUpCostItem item = costItemList[i];
                if(i == 0 && currentHeroAwakeBaseTemplate.CostItemId != 0 && currentHeroAwakeBaseTemplate.CostItemCount > 0)
                {
                    item.IsActive = true;

                    CostTemp cost = new CostTemp();
                    cost.CostItemId = currentHeroAwakeBaseTemplate.CostItemId;
                    cost.CostCount = currentHeroAwakeBaseTemplate.CostItemCount;

                    ItemManager.ItemType itemType = ItemManager.Singleton.GetItemTypeByTemplateId(cost.CostItemId);
                    int itemCount = ItemManager.Singleton.GetItemCountByTemplateId(cost.CostItemId, itemType);

                    item.SetData(cost, itemCount, RewardConstent.RewardType.Item);

                    // Recomputed on every call, so an item update can clear it: a cost of 10 with
                    // 7 owned sets it, and 10 owned clears it.
                    isPillShort = itemCount < currentHeroAwakeBaseTemplate.CostItemCount;
                }
                else if(i == 1 && currentHeroAwakeTemplate.CostHeroCount > 0)
                {
                    item.IsActive = true;

                    CostTemp cost = new CostTemp();
                    cost.CostItemId = heroTemplate.Id;
                    cost.CostCount = currentHeroAwakeTemplate.CostHeroCount;

                    int itemCount = HeroDetailManager.Singleton.GetCostCardCount(heroData);
                    item.SetData(cost, itemCount, RewardConstent.RewardType.Hero);

                    // Needing 2 copies while GetCostCardCount returns 1 sets the card shortage.
                    isCardShort = itemCount < currentHeroAwakeTemplate.CostHeroCount;
                }
                else
                {
                    item.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Compares the player's silver with the base template's currency cost, e.g. 500 owned
        /// against 800 sets isSilverShort and marks the owned amount, then shows both amounts.
        /// </summary>
        private void UpdateSilver()
        {
            int costSilver = 0;
            if(!isMaxStar)
            {
                costSilver = currentHeroAwakeBaseTemplate.CostCurrencyValue;
            }

            isSilverShort = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER) < costSilver;

            haveGoldItem.SetData(3, true, PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER), isSilverShort);
            costGoldItem.SetData(3, false, costSilver, false);
        }

        /// <summary>
        /// Plays feedback for any change since the previous reply, then stores the current star,
        /// level and four hero stats as the baseline; on the first reply after SetData it only
        /// stores.
        /// </summary>
        private void CheckLevelUp()
        {
            if(!isFirstShow)
            {
                if(lastWakeStar < currentHeroAwakeBaseTemplate.AwakeStar)
                {
                    //觉醒成功
                    WindowManager.HideWindow(WindowType.WINDOW_HERO_DETAIL);
                    WindowManager.ToggleView(WindowType.WINDOW_WAKE_SUCCESS);
                }
                else
                {
                    TipManager.Instance.ReleaseBubble();
                    // Level rose within the same star: a tip, slot effects and travelling effects
                    // play while the guide stage is locked for duration seconds, and the delayed
                    // callback unlocks it and plays the final effect and sound.
                    if(lastWakeLevel < currentHeroAwakeBaseTemplate.AwakeLevel)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.heroWindow, "wakeSuccess"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
                        GuideManager.Singleton.EffectStageLock(true);
                        float duration = 0.7f;
                        for(int i = 0, imax = equipList.Count; i < imax; ++i)
                        {
                            UIHeroWakeEquipItem item = equipList[i];
                            if(item.IsActive)
                            {
                                item.PlayEffect(duration);
                            }
                        }
                        uiEffect1.IsActive = true;
                        uiEffect1.Load("eff_508_wjshengji_gb", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                        uiEffect1.SetShaderRenderQueue(4600);
                        uiEffect1.Transform.localPosition = new Vector3(44f, -113f);

                        TweenPosition.Begin(uiEffect1.Transform.gameObject, 0.5f, new Vector3(-325f, -50f));

                        // The second travelling effect plays only when the card cost slot is
                        // visible.
                        if(costItemList[1].ViewRoot.activeInHierarchy)
                        {
                            uiEffect2.IsActive = true;
                            uiEffect2.Load("eff_508_wjshengji_gb", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                            uiEffect2.SetShaderRenderQueue(4600);
                            uiEffect2.Transform.localPosition = new Vector3(193f, -113f);

                            TweenPosition.Begin(uiEffect2.Transform.gameObject, 0.5f, new Vector3(-325f, -50f));
                        }
                        GameUtils.DelayExcute(duration, delegate()
                        {
                            GuideManager.Singleton.EffectStageLock(false);
                            uiEffect1.IsActive = false;
                            uiEffect2.IsActive = false;
                            uiEffect.IsActive = true;
                            uiEffect.Load("eff_508_wjshengji_gt", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                            uiEffect.SetShaderRenderQueue(4600);
                            AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
                        });
                    }

                    // Gains are current hero stats minus those saved on the previous reply, so hp
                    // going from 1200 to 1350 shows hp+150; these run whenever the star did not
                    // rise, and a zero gain shows no bubble.
                    double addHp = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_HP) -
                        HeroDetailManager.Singleton.WakeBeforeHp;
                    double addAtk = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK) -
                        HeroDetailManager.Singleton.WakeBeforeAtk;
                    double addPhy = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE) -
                        HeroDetailManager.Singleton.WakeBeforePhy;
                    double addMag = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE) -
                        HeroDetailManager.Singleton.WakeBeforeMag;

                    // Each later bubble is offset 0.1 further down so the four stat tips stack.
                    string desc = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_HP) + "+" + (int)addHp;
                    if(addHp != 0)
                    {
                        TipManager.Instance.Bubble(desc, new Vector3(0, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }

                    desc = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK) + "+" + (int)addAtk;
                    if(addAtk != 0)
                    {
                        TipManager.Instance.Bubble(desc, new Vector3(0, -0.2f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }

                    desc = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE) + "+" + (int)addPhy;
                    if(addPhy != 0)
                    {
                        TipManager.Instance.Bubble(desc, new Vector3(0, -0.3f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }

                    desc = PropertiesType.GetNameByKey(Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE) + "+" + (int)addMag;
                    if(addMag != 0)
                    {
                        TipManager.Instance.Bubble(desc, new Vector3(0, -0.4f), CSS.Styles.STYLE_GREEN_TIP_Label);
                    }
                }
            }

            // The stats are kept on HeroDetailManager rather than on this window.
            lastWakeStar = currentHeroAwakeBaseTemplate.AwakeStar;
            lastWakeLevel = currentHeroAwakeBaseTemplate.AwakeLevel;

            HeroDetailManager.Singleton.WakeBeforeHp = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_HP);
            HeroDetailManager.Singleton.WakeBeforeAtk = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_ATK);
            HeroDetailManager.Singleton.WakeBeforePhy = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_PHY_DEFENCE);
            HeroDetailManager.Singleton.WakeBeforeMag = HeroManager.Singleton.GetHeroProperty(heroData.uuid, Assets.Scripts.Game.Constant.RoleProperties.HERO_MAGIC_DEFENCE);

            isFirstShow = false;
        }

        /// <summary>
        /// Redraws the costs only for a bag index 1 change to the awake item and not at max star.
        /// </summary>
        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            object[] param = eb.MsgValue as object[];

            byte bagIndex = (byte)param[0];
            CommonItemData data = (CommonItemData)param[1];

            if(bagIndex == 1 && currentHeroAwakeBaseTemplate.CostItemId == data.templateId && !isMaxStar)
            {
                UpdateCost();
            }
        }

        /// <summary>
        /// Redraws the equipment slots when slotted awake items change, unless at max star.
        /// </summary>
        private void GC_AWAKE_ITEM_UPDATE(MessageObject eb)
        {
            if(isMaxStar)
                return;

            UpdateEquips();
        }

        /// <summary>
        /// Any silver change recomputes the silver shortage and the displayed amounts.
        /// </summary>
        private void CHARACTER_SILVER(MessageObject eb)
        {
            UpdateSilver();
        }

        /// <summary>
        /// Shows a bubble for the first shortage and sends nothing; with no shortage it sends the
        /// awake request, whose result arrives as a new awake-info reply.
        /// </summary>
        private void OnClickWakeUp(object sender, EventArgs e)
        {
            if(isMaxStar)
                return;
            if(isHeroLevelShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakeHeroLevelShort"));
            }
            else if(isEquipShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakeEquipShort"));
            }
            else if(isPillShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakePillShort"));
            }
            else if(isCardShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakeCardShort"));
            }
            else if(isSilverShort)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakeSilverShort"));
            }
            else
            {
                HeroCGMessage.CG_HERO_AWAKE_OPTION(heroData.uuid);
            }
        }

        private void OnClickPreview(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_WAKEITEM_PREVIEW, heroData);
        }

        private void OnClickShop(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SHOP);
        }

        /// <summary>
        /// Unsubscribes every handler registered in OnInitComponents so a destroyed panel gets no
        /// notifications, then destroys the four equipment slot views.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_AWAKE_INFO, GC_HERO_AWAKE_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_AWAKE_ITEM_UPDATE, GC_AWAKE_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_AWAKE_ITEM_ADD, GC_AWAKE_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER, CHARACTER_SILVER);

            for(int i = 0;i < 4;++i)
            {
                UIHeroWakeEquipItem equip = equipList[i];
                equip.Destroy();
            }
        }
    }
}
