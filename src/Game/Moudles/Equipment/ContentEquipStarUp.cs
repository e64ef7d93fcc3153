/*
 * Drives the star-up panel for one piece of equipment, plus small detail panels for an item's
 * description, level, refine and star attributes. ContentEquipStarUp binds its widgets once in
 * OnInitComponents and receives an item through SetData. Refresh then reloads the item by index
 * and decodes star and exp from extraInfo, choosing either the in-progress layout or the full-star
 * layout. Button clicks send add-exp or star-up requests keyed by the item index. The matching
 * success notifications are filtered by that index; they show bubbles and an effect, lock guide
 * stages for two seconds, and then call Refresh again. Each detail class sets ViewRoot in its
 * constructor, binds labels in OnInitComponents, and fills or hides rows in SetData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.UI;
using Logger = Assets.Scripts.Core.Utils.Logger;

namespace Assets.Scripts.Game.Moudles.Equipment
{
    /// <summary>
    /// 装备星级功能
    /// </summary>
    class ContentEquipStarUp : UIWindow
    {
        private UILabel currentStarLabel = null;

        private UILabel targetStarLabel = null;

        /// <summary>
        /// Shows the star property's name with its current value and its value at the next star; in
        /// the full-star layout it shows only the current value.
        /// </summary>
        private UIEquipLevelItem levelItem = null;

        /// <summary>
        /// Shows the god skill description tied to the next star, or to the current star once the
        /// item is at full star.
        /// </summary>
        private UIEquipLevelItem skillItem = null;

        /// <summary>
        /// Holds the add-exp controls; Refresh makes this and addStarObj mutually exclusive while
        /// the item is below full star.
        /// </summary>
        private GameObject addExpObj = null;

        private GameObject addStarObj = null;

        private UINormalProgressBar expProgress = null;

        private SelectMenu selectMenu = null;

        /// <summary>
        /// Both cost rows draw their icon from baseTemplate.ItemId; this one shows only the rock
        /// count, while cost2Item also shows a money amount.
        /// </summary>
        private EquipStarCostItem cost1Item = null;

        private EquipStarCostItem cost2Item = null;

        /// <summary>
        /// Reuses the cost-row view to show how many of the rock item the player owns, not a cost.
        /// </summary>
        private EquipStarCostItem haveStarRockItem = null;

        private SimpleLabel haveGoldLabel = null;

        private UILabel attrAddLabel = null;

        private SimpleButton expUpBtn = null;

        private UIHeroUpCostItem costFragItem = null;

        private SimpleButton starUpBtn = null;

        private UILabel fullStarTipLabel = null;

        /// <summary>
        /// 此窗口对应的道具信息
        /// </summary>
        private CommonItemData itemData = null;

        /// <summary>
        /// 此窗口对应的道具模板信息
        /// </summary>
        private EquipItemTemplate itemTemplate = null;

        /// <summary>
        /// 装备星级模板
        /// </summary>
        private EquipStarUpTemplate equipStarUpTemplate = null;

        /// <summary>
        /// Fetched once in OnInitComponents; its ItemId is the rock item used by all three rock
        /// rows, so Refresh depends on init having run first.
        /// </summary>
        private EquipStarUpBaseTemplate baseTemplate = null;

        /// <summary>
        /// 经验特效
        /// </summary>
        private UIEffect effect1;

        /// <summary>
        /// 星级提升特效
        /// </summary>
        private UIEffect effect2;

        /// <summary>
        /// Only loads the prefab here; widget lookups wait for OnInitComponents.
        /// </summary>
        public ContentEquipStarUp()
        : base()
        {
            Load("Equipment/Content_StarUp");
        }

        protected override void OnInitComponents()
        {
            // Base init runs first so the view root exists before any FindChild lookups.
            base.OnInitComponents();
            currentStarLabel = this.FindChildComponent<UILabel>("Label_CurrentLevel");
            targetStarLabel = this.FindChildComponent<UILabel>("Label_TargetLevel");
            levelItem = new UIEquipLevelItem(FindChild("AttrItem0_Level"));
            skillItem = new UIEquipLevelItem(FindChild("AttrItem1_Skill"));
            addExpObj = FindChild("AddExp");
            addStarObj = FindChild("AddStar");
            UILabel expLabel = this.FindChildComponent<UILabel>("Label_ExpTitle");
            expLabel.text = Lang.GetValue(MoudleName.roleProperties, "exp") + ":";
            expProgress = this.FindChildComponent<UINormalProgressBar>("NormalProgressBar");
            selectMenu = this.FindChildComponent<SelectMenu>("SelectMenu_Cost");
            cost1Item = new EquipStarCostItem(FindChild("CostType1"));
            cost2Item = new EquipStarCostItem(FindChild("CostType2"));
            cost1Item.Title = Lang.GetValue(MoudleName.equipWindow, "starUpType1");
            cost2Item.Title = Lang.GetValue(MoudleName.equipWindow, "starUpType2");

            UILabel haveTitleLabel = this.FindChildComponent<UILabel>("Label_HaveTitle");
            haveTitleLabel.text = Lang.GetValue(MoudleName.common, "haveMoney");
            haveStarRockItem = new EquipStarCostItem(FindChild("CostType_HaveRock"));
            haveGoldLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_HaveGold");

            UILabel tipLabel = this.FindChildComponent<UILabel>("Label_Tip");
            tipLabel.text = Lang.GetValue(MoudleName.equipWindow, "starUpHitTip");
            // The hit tip text is set but the label stays hidden; nothing else in this class shows
            // it.
            tipLabel.gameObject.SetActive(false);

            attrAddLabel = this.FindChildComponent<UILabel>("Label_AttrAdd");
            expUpBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Exp");
            expUpBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnUpgrade2");
            starUpBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Up");
            starUpBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnStarUp");
            costFragItem = new UIHeroUpCostItem(FindChild("CostItem"));
            fullStarTipLabel = this.FindChildComponent<UILabel>("Label_FullStarTip");
            fullStarTipLabel.text = Lang.GetValue(MoudleName.equipWindow, "fullStarTip");
            // Cached for the window's lifetime; Refresh reads its ItemId without a null check.
            baseTemplate = ItemManager.Singleton.GetEquipStarUpBaseTemplate();
            effect1 = new UIEffect(FindChild("UIEffect1").transform);
            effect2 = new UIEffect(FindChild("UIEffect2").transform);
            AddChildMouseClickEvent("IconButton_View", OnView);
            UIView.AddMouseClickEvent(expUpBtn.gameObject, OnAddExp);
            UIView.AddMouseClickEvent(starUpBtn.gameObject, OnStarUp);
            // These notifications carry an item index in their payload, and each handler drops
            // messages for other equipment.
            NotificationManager.Instance.Subscribe("GC_EQUIP_STAR_ADD_EXP_SUCC", GC_EQUIP_STAR_ADD_EXP_SUCC);
            NotificationManager.Instance.Subscribe("GC_EQUIP_STAR_UP_SUCC", GC_EQUIP_STAR_UP_SUCC);
        }

        /// <summary>
        /// itemData must be non-null, because Refresh immediately reads its index. Resetting
        /// SelectIndex to 0 means every newly shown item starts on the first cost option.
        /// </summary>
        internal void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
        {
            this.itemData = itemData;
            this.itemTemplate = itemTemplate;
            selectMenu.SelectIndex = 0;
            Refresh();
        }

        /// <summary>
        /// 刷新界面数据
        /// </summary>
        private void Refresh()
        {
            // Reloads the item by index, so after a success message Refresh uses the
            // server-updated extraInfo rather than the object handed to SetData.
            itemData = ItemManager.Singleton.GetEquipmentDataByIndex(itemData.index);
            int star = 0;
            int exp = 0;
            // Star and exp are packed in extraInfo and written back through the ref parameters;
            // both stay 0 if the call leaves them untouched.
            EquipManager.Singleton.GetEquipStar(itemData.extraInfo, ref star, ref exp);
            int maxStar = EquipManager.Singleton.GetMaxStar(itemTemplate.Id);
            // For example, star 3 gives targetStar 4, which is used for the target label, the
            // target property value and the next skill.
            int targetStar = star + 1;//下一个星级

            // Only exact equality selects the full-star layout; any other star, even one above
            // maxStar, takes the in-progress branch.
            bool isMaxStar = star == maxStar;
            if (!isMaxStar)
            {
                // The template for the current star supplies MaxExp, the per-step gain and every
                // cost toward the next star.
                equipStarUpTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(itemData.templateId, star);
                // On a missing template Refresh returns early and leaves every widget showing its
                // previous state.
                if (equipStarUpTemplate == null)
                {
                    Logger.Log("equipStarUpTemplate is null");
                    return;
                }
                currentStarLabel.text = Lang.GetValue(MoudleName.equipWindow, "equipStarLevel", star);
                // Moved left to make room for the target label; the full-star branch moves it to x
                // 275 and hides the target label.
                currentStarLabel.transform.localPosition = new Vector3(134f, 162);
                targetStarLabel.gameObject.SetActive(true);
                targetStarLabel.text = Lang.GetValue(MoudleName.equipWindow, "equipStarLevel", targetStar);

                // The current value uses the accumulated exp, while the target value uses the next
                // star with exp 0, the value reached right after starring up.
                double value = EquipManager.Singleton.GetEquipPropValue(itemData.templateId, star, exp);
                double targetValue = EquipManager.Singleton.GetEquipPropValue(itemData.templateId, targetStar, 0);
                levelItem.SetData(PropertiesType.GetNameByKey(equipStarUpTemplate.PropKeyClient), value.ToString(), targetValue.ToString(), true);

                // If the next-star template or its skill is missing, skillItem keeps whatever it
                // showed before.
                EquipStarUpTemplate targetStarTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(itemData.templateId, targetStar);
                if (targetStarTemplate != null)
                {
                    SkillTemplate skillTemp = SkillManager.Singleton.GetSkillTemplate(targetStarTemplate.SkillId);
                    if (skillTemp != null)
                    {
                        skillItem.SetData(Lang.GetValue(MoudleName.equipWindow, "godSkillTitle"), skillTemp.Desc, string.Empty, true);
                    }
                }
                // Below MaxExp the player feeds exp; once exp reaches MaxExp, the star-up area
                // replaces it. For example, with MaxExp 100, exp 99 shows add-exp and exp 100
                // shows star-up.
                bool toExpUp = exp < equipStarUpTemplate.MaxExp;
                addExpObj.SetActive(toExpUp);
                addStarObj.SetActive(!toExpUp);
                expProgress.gameObject.SetActive(true);
                expProgress.MaxValue = equipStarUpTemplate.MaxExp;
                expProgress.CurrentValue = exp;
                // Shows the gain for one exp step as AddExp times PropVal, truncated to an int.
                // For example, AddExp 10 and PropVal 1.5 show +15. The bracketed hex codes colour
                // the name and the number, and [-] ends each colour.
                attrAddLabel.text = string.Format("[2b0e00]{0}[-][176907]+{1}[-]", PropertiesType.GetNameByKey(equipStarUpTemplate.PropKeyClient), (int)(equipStarUpTemplate.AddExp * equipStarUpTemplate.PropVal));

                // Star-up also costs fragments of this same equipment template. The owned count
                // comes from chip inventory for that template id.
                CostTemp tempCost = new CostTemp();
                tempCost.CostItemId = itemTemplate.Id;
                tempCost.CostCount = equipStarUpTemplate.UpCostChipCount;
                costFragItem.SetData(tempCost, ItemManager.Singleton.GetEquipChipCountByTemplateId(itemTemplate.Id), RewardConstent.RewardType.ItemFragment);

                // Option 1 costs CostItemCount rocks. Option 2 costs GoldUpCostItemCount rocks
                // plus the CostGoldCount money amount.
                cost1Item.SetCostItem(baseTemplate.ItemId, equipStarUpTemplate.CostItemCount);
                cost2Item.SetCostItem(baseTemplate.ItemId, equipStarUpTemplate.GoldUpCostItemCount);
                cost2Item.SetCostMoney(1, equipStarUpTemplate.CostGoldCount);
                // The owned rock count is read from normal items only.
                haveStarRockItem.SetCostItem(baseTemplate.ItemId, ItemManager.Singleton.GetItemCountByTemplateId(baseTemplate.ItemId, ItemManager.ItemType.NormalItem));
                // Gold is read again on every refresh, so the owned-gold label reflects spending
                // after each success.
                UpdateGold();
                fullStarTipLabel.gameObject.SetActive(false);
            }
            else
            {
                //满星
                equipStarUpTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(itemData.templateId, star);
                if (equipStarUpTemplate == null)
                {
                    Logger.Log("equipStarUpTemplate is null");
                    return;
                }
                currentStarLabel.text = Lang.GetValue(MoudleName.equipWindow, "equipStarLevel", star);
                currentStarLabel.transform.localPosition = new Vector3(275f, 162);
                targetStarLabel.gameObject.SetActive(false);

                // exp 0 is passed here, unlike the in-progress branch, so the shown value is the
                // base value for the final star.
                double value = EquipManager.Singleton.GetEquipPropValue(itemData.templateId, star, 0);
                levelItem.SetData(PropertiesType.GetNameByKey(equipStarUpTemplate.PropKeyClient), value.ToString(), string.Empty, false);

                SkillTemplate skillTemp = SkillManager.Singleton.GetSkillTemplate(equipStarUpTemplate.SkillId);
                if (skillTemp != null)
                {
                    skillItem.SetData(Lang.GetValue(MoudleName.equipWindow, "godSkillTitle"), skillTemp.Desc, string.Empty, true);
                }
                // Hides both action areas and the bar, and shows the full-star tip in their place.
                addExpObj.SetActive(false);
                addStarObj.SetActive(false);
                expProgress.gameObject.SetActive(false);
                fullStarTipLabel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The optional MessageObject parameter lets this run both as a direct call and as a
        /// notification handler.
        /// </summary>
        private void UpdateGold(MessageObject eb = null)
        {
            haveGoldLabel.Content = PlayerModelLocator.Singleton.TotalGold.ToString();
        }

        /// <summary>
        /// 获得成功
        /// </summary>
        /// <param name="eb"></param>
        private void GC_EQUIP_STAR_ADD_EXP_SUCC(MessageObject eb)
        {
            // The payload is an object array of short item index, int exp gained and bool
            // double-hit. Unboxing casts need these exact types, or they throw
            // InvalidCastException.
            object[] objs = (object[])eb.MsgValue;
            short index = (short)objs[0];
            int getExp = (int)objs[1];
            bool isDoubleHit = (bool)objs[2];
            // Results for other equipment are ignored, so only the item shown in this window
            // reacts.
            if (index != itemData.index)
            {
                return;
            }
            // Clears older bubbles so the new set does not overlap them.
            TipManager.Instance.ReleaseBubble();
            if (equipStarUpTemplate != null)
            {
                // The bubbles stack at y offsets 0.1, 0 and -0.1, with the double-hit notice on
                // top when present.
                if (isDoubleHit)
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "starUpDoubleHit"), new Vector3(0f, 0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
                }
                // Converts the gained exp into a property gain as getExp times PropVal, truncated.
                // For example, 20 exp with PropVal 1.5 shows +30. It uses the template cached by
                // the last Refresh.
                TipManager.Instance.Bubble(PropertiesType.GetNameByKey(equipStarUpTemplate.PropKeyClient) + "+" + (int)(getExp * equipStarUpTemplate.PropVal), new Vector3(0f, 0f), CSS.Styles.STYLE_GREEN_TIP_Label);
                TipManager.Instance.Bubble(PropertiesType.GetNameByKey(300) + "+" + getExp, new Vector3(0f, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
            }

            effect1.Transform.localPosition = new Vector3(20f, -22f);
            effect1.IsActive = true;
            effect1.Load("eff_626_UI_qianghuashengxing", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            effect1.SetShaderRenderQueue(4800, false);
            // Guide stages stay locked while the effect plays. After 2 seconds the callback hides
            // the effect, unlocks the stages and calls Refresh, so the panel shows the old values
            // until then.
            GuideManager.Singleton.EffectStageLock(true);
            GameUtils.DelayExcute(2.0f, () =>
            {
                effect1.IsActive = false;
                GuideManager.Singleton.EffectStageLock(false);
                Refresh();
            });
        }

        private void GC_EQUIP_STAR_UP_SUCC(MessageObject eb)
        {
            // The payload is an object array of short item index and int new star; the star shown
            // in the tip comes from here, not from itemData.
            object[] objs = (object[])eb.MsgValue;
            short index = (short)objs[0];
            int star = (int)objs[1];
            if (index != itemData.index)
            {
                return;
            }
            // Clears older bubbles before showing the star-up tip.
            TipManager.Instance.ReleaseBubble();
            if (equipStarUpTemplate != null)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "starUpSuccTip", star), new Vector3(0f, 0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
            }

            effect2.Transform.localPosition = new Vector3(30, -20f);
            effect2.IsActive = true;
            effect2.Load("eff_626_UI_shengxing", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            effect2.SetShaderRenderQueue(4800, false);

            // Unlike the exp handler, star-up also plays a sound.
            AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
            GuideManager.Singleton.EffectStageLock(true);
            // The same two-second lock, then unlock and Refresh as after gaining exp. Refresh will
            // likely move the panel to the next star's template, or to the full-star layout.
            GameUtils.DelayExcute(2.0f, () =>
            {
                effect2.IsActive = false;
                GuideManager.Singleton.EffectStageLock(false);
                Refresh();
            });
        }

        /// <summary>
        /// Sends the menu's selected index as-is with the item index; the result arrives through
        /// GC_EQUIP_STAR_ADD_EXP_SUCC.
        /// </summary>
        private void OnAddExp(object sender, EventArgs e)
        {
            int index = selectMenu.SelectIndex;
            ItemCGMessage.CG_EQUIP_STAR_ADD_EXP(itemData.index, index);
        }


        /// <summary>
        /// Sends only the item index; the result arrives through GC_EQUIP_STAR_UP_SUCC.
        /// </summary>
        private void OnStarUp(object sender, EventArgs e)
        {
            ItemCGMessage.CG_EQUIP_STAR_UP(itemData.index);
        }

        private void OnView(object sender, EventArgs e)
        {
            // Opens or closes the star preview for this equipment template id.
            WindowManager.ToggleView(WindowType.WINDOW_EQUIP_STAR_PREVIEW, itemTemplate.Id);
        }

        /// <summary>
        /// Removes the handlers so success notifications arriving after destruction no longer reach
        /// this window's fields.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_EQUIP_STAR_ADD_EXP_SUCC", GC_EQUIP_STAR_ADD_EXP_SUCC);
            NotificationManager.Instance.UnSubscribe("GC_EQUIP_STAR_UP_SUCC", GC_EQUIP_STAR_UP_SUCC);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, UpdateGold);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, UpdateGold);
        }

    }

    /// <summary>
    /// 升星的消耗项
    /// </summary>
    class EquipStarCostItem : UIView
    {
        private UILabel titleLabel = null;

        private Image rockImage = null;

        private UILabel rockCountLabel = null;

        private SimpleLabel money = null;

        /// <summary>
        /// Wraps an existing child object; its labels and image are bound later in
        /// OnInitComponents.
        /// </summary>
        public EquipStarCostItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Any of these lookups may return null. The setters below check before use, so a row
            // lacking a child simply skips that part.
            titleLabel = this.FindChildComponent<UILabel>("Label_TrainName");
            rockImage = this.FindChildComponent<Image>("Image_Rock");
            rockCountLabel = this.FindChildComponent<UILabel>("Label_RockCount");
            money = this.FindChildComponent<SimpleLabel>("MoneyLabel_Gold");
        }

        /// <summary>
        /// Write-only; it does nothing when the row has no title label.
        /// </summary>
        public string Title
        {
            set
            {
                if (titleLabel != null)
                {
                    titleLabel.text = value;
                }
            }
        }

        /// <summary>
        /// Resolves the icon from the item's template id and shows count as text. Nothing changes
        /// unless both the image and the count label exist.
        /// </summary>
        public void SetCostItem(int id, int count)
        {
            if (rockImage != null && rockCountLabel != null)
            {
                rockImage.Source = ResourcePath.GetItemImage(ItemManager.Singleton.GetItemIconByTempId(id));
                rockCountLabel.text = count.ToString();
            }
        }

        /// <summary>
        /// The key picks the money sprite and count becomes the label text; only rows that contain
        /// a money label react.
        /// </summary>
        public void SetCostMoney(int key, int count)
        {
            if (money != null)
            {
                money.IconName = MoneyType.GetMoneySpriteName(key);
                money.Content = count.ToString();
            }
        }
    }

    #region 描述

    /// <summary>
    /// 装备详细描述
    /// </summary>
    class EquipDetailDescAttribute : HeroBaseAttribute
    {
        /// <summary>
        /// The section title comes from the inherited titleLabel; this label holds the item's
        /// description text.
        /// </summary>
        private UILabel descLabel = null;

        public EquipDetailDescAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "descTitle");
            descLabel = this.FindChildComponent<UILabel>("Label_Desc");
        }

        /// <summary>
        /// Sets the text and then calls the base Refresh, so the base section can update after the
        /// content changes.
        /// </summary>
        public void SetData(EquipItemTemplate itemTemplate)
        {
            descLabel.text = itemTemplate.Desc;
            Refresh();
        }
    }
    #endregion

    #region 等级
    /// <summary>
    /// 装备详情等级属性
    /// </summary>
    class EquipDetailLevelAttribute : HeroBaseAttribute
    {
        private UILabel levelTitleLabel = null;

        private UILabel leveLabel = null;

        /// <summary>
        /// Rows are bound from children named AttrAdd plus a 1-based number; this class binds only
        /// AttrAdd1.
        /// </summary>
        private List<EquipLevelAttrItem> itemList = null;

        public EquipDetailLevelAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "levelTitle");
            levelTitleLabel = this.FindChildComponent<UILabel>("Label_LevelTitle");
            leveLabel = this.FindChildComponent<UILabel>("Label_Level");
            levelTitleLabel.text = Lang.GetValue(MoudleName.equipWindow, "upTitle");
            itemList = new List<EquipLevelAttrItem>();
            for (int i = 1; i <= 1; i++)
            {
                EquipLevelAttrItem item = new EquipLevelAttrItem(FindChild("AttrAdd" + i));
                itemList.Add(item);
            }

        }

        public void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
        {
            // With no item data the level falls back to 1, so templates can still be shown.
            int level = itemData == null ? 1 : itemData.level;
            // The cap shown is twice the character level; for example, character level 30 with
            // item level 12 gives "12/60".
            int roleLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL) * 2;
            leveLabel.text = string.Format("{0}/{1}", level, roleLevel);
            Dictionary<int, double> props = EquipManager.Singleton.GetEquipLevelAttrs(level, itemTemplate);
            int index = 0;
            int itemCount = itemList.Count;
            // Fills rows in dictionary enumeration order. Attributes beyond the row count are
            // skipped, while index still counts them so the hide loop starts at the right place.
            foreach (KeyValuePair<int, double> keyVal in props)
            {
                if (index < itemCount)
                {
                    EquipLevelAttrItem item = itemList[index];
                    item.IsActive = true;
                    item.SetData(PropertiesType.GetNameByKey(keyVal.Key), PropertiesType.GetAttrValue(keyVal.Key, keyVal.Value, false));
                }
                index++;
            }
            // Hides any rows left over; with an empty dictionary every row is hidden.
            for (; index < itemCount; index++)
            {
                EquipLevelAttrItem item = itemList[index];
                item.IsActive = false;
            }
        }
    }

    /// <summary>
    /// 等级属性项
    /// </summary>
    class EquipLevelAttrItem : UIView
    {
        private UILabel nameLabel = null;

        private UILabel valueLabel = null;

        public EquipLevelAttrItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = this.FindChildComponent<UILabel>("Label_AttrName");
            valueLabel = this.FindChildComponent<UILabel>("Label_AttrValue");
        }

        /// <summary>
        /// 设置属性显示项值
        /// </summary>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        public void SetData(string attrName, string attrValue)
        {
            // Both labels must exist, because there are no null checks here.
            nameLabel.text = attrName;
            valueLabel.text = attrValue;
        }
    }
    #endregion

    #region 精炼
    /// <summary>
    /// 装备详情精炼属性
    /// </summary>
    class EquipDetailRefineAttribute : HeroBaseAttribute
    {
        /// <summary>
        /// 精炼
        /// </summary>
        private UILabel refineTitleLabel = null;

        private UILabel leveLabel = null;

        private List<EquipRefineAttrItem> itemList = null;

        public EquipDetailRefineAttribute(GameObject gameObject)
        {
            this.ViewRoot = gameObject;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "refineTitle");
            refineTitleLabel = this.FindChildComponent<UILabel>("Label_RefineTitle");
            refineTitleLabel.text = Lang.GetValue(MoudleName.equipWindow, "refineLevelTitle");
            leveLabel = this.FindChildComponent<UILabel>("Label_RefineLevel");
            itemList = new List<EquipRefineAttrItem>();
            // Binds two rows, AttrAdd1 and AttrAdd2.
            for (int i = 1; i <= 2; i++)
            {
                EquipRefineAttrItem item = new EquipRefineAttrItem(FindChild("AttrAdd" + i));
                itemList.Add(item);
            }
        }

        /// <summary>
        /// 传入物品和模板数据
        /// </summary>
        /// <param name="itemData"></param>
        /// <param name="itemTemplate"></param>
        public void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
        {
            // With no item data the refine level falls back to 0; the maximum comes from the item
            // config template.
            int refineLevel = itemData == null ? 0 : itemData.refineLevel;
            ItemConfigTemplate itemConfigTemplate = ItemManager.Singleton.GetItemConfigTemplate;
            int refineMaxLevel = itemConfigTemplate.EquipRefineMaxLevel;
            leveLabel.text = string.Format("{0}/{1}", refineLevel, refineMaxLevel);
            Dictionary<int, double> props = EquipManager.Singleton.GetEquipRefineAttrs(refineLevel, itemTemplate);
            int index = 0;
            int itemCount = itemList.Count;
            // Fills the two rows as the level section does. For example, three refine attributes
            // show only the first two, and one attribute hides the second row.
            foreach (KeyValuePair<int, double> keyVal in props)
            {
                if (index < itemCount)
                {
                    EquipRefineAttrItem item = itemList[index];
                    item.IsActive = true;
                    item.SetData(PropertiesType.GetNameByKey(keyVal.Key), PropertiesType.GetAttrValue(keyVal.Key, keyVal.Value, false));
                }
                index++;
            }
            for (; index < itemCount; index++)
            {
                EquipRefineAttrItem item = itemList[index];
                item.IsActive = false;
            }
        }
    }

    /// <summary>
    /// 装备详情精炼属性项
    /// </summary>
    class EquipRefineAttrItem : UIView
    {
        private UILabel nameLabel = null;

        private UILabel valueLabel = null;

        public EquipRefineAttrItem(GameObject gameObject)
        {
            ViewRoot = gameObject;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = this.FindChildComponent<UILabel>("Label_AttrName");
            valueLabel = this.FindChildComponent<UILabel>("Label_AttrValue");
        }

        /// <summary>
        /// 设置属性显示项值
        /// </summary>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        public void SetData(string attrName, string attrValue)
        {
            // Both labels must exist; this row type is also used by the star section.
            nameLabel.text = attrName;
            valueLabel.text = attrValue;
        }
    }
    #endregion

    #region 星级
    /// <summary>
    /// 装备详情星级属性
    /// </summary>
    class EquipDetailStarAttribute : HeroBaseAttribute
    {
        private UILabel starTitleLabel = null;

        private UILabel leveLabel = null;

        /// <summary>
        /// Uses the refine row type. Row 0 holds the star property and row 1 holds the god skill.
        /// </summary>
        private List<EquipRefineAttrItem> itemList = null;

        public EquipDetailStarAttribute(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel.text = Lang.GetValue(MoudleName.equipWindow, "starAttrTitle");
            starTitleLabel = this.FindChildComponent<UILabel>("Label_StarTitle");
            starTitleLabel.text = Lang.GetValue(MoudleName.equipWindow, "starLevelTitle");
            leveLabel = this.FindChildComponent<UILabel>("Label_StarLevel");
            itemList = new List<EquipRefineAttrItem>();
            for (int i = 1; i <= 2; i++)
            {
                EquipRefineAttrItem item = new EquipRefineAttrItem(FindChild("AttrAdd" + i));
                itemList.Add(item);
            }
        }

        /// <summary>
        /// itemData must be non-null, because extraInfo is read directly with no fallback like the
        /// other sections.
        /// </summary>
        public void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
        {
            int star = 0;
            int exp = 0;
            EquipManager.Singleton.GetEquipStar(itemData.extraInfo, ref star, ref exp);
            leveLabel.text = Lang.GetValue(MoudleName.equipWindow, "equipStarLevel", star);
            EquipStarUpTemplate starUpTemplate = ItemManager.Singleton.GetEquipStarUpTemplate(itemData.templateId, star);
            // With no template for this star, both rows keep their previous content.
            if (starUpTemplate != null)
            {
                // Uses the current star and exp, matching the current value shown in the star-up
                // panel.
                double value = EquipManager.Singleton.GetEquipPropValue(itemData.templateId, star, exp);
                itemList[0].SetData(PropertiesType.GetNameByKey(starUpTemplate.PropKeyClient), value.ToString());
                // The god skill comes from CheckGodSkill on the item; when it returns null, row 1
                // shows the localized "nothing" text under the same title.
                SkillTemplate skillTemp = EquipManager.Singleton.CheckGodSkill(itemData);
                if (skillTemp != null)
                {
                    itemList[1].SetData(Lang.GetValue(MoudleName.equipWindow, "godSkillTitle"), skillTemp.Desc);
                }
                else
                {
                    itemList[1].SetData(Lang.GetValue(MoudleName.equipWindow, "godSkillTitle"), Lang.GetValue(MoudleName.fashion, "nothing"));
                }
            }
        }

    }
    #endregion
}
