/*
 * Runs the treasure level-up page: the player chooses treasures to consume, sees the projected
 * level and attributes, and sends the enhance request. The pending selection lives in
 * TreasureDetailManager: its costList, Exp, Level and Sliver values. Refresh turns those values,
 * together with the stored item record, into progress bars, labels, attribute rows, cost slots and
 * silver amounts. The page listens for three notifications: silver changes, a selection-changed
 * result and the server's enhance success. It subscribes in OnInitComponents and unsubscribes from
 * the same keys in OnDestroy. On success it plays the slot effects, clears the selection, and
 * after a short delay reloads the item record and refreshes.
 */
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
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
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Treasure
{
    class ContentTreasureLevelUp : UIWindow
    {
        private UnityEngine.GameObject canLevelObj;
        private UILabel currentLevelLabel; 
        private UILabel targetLevelLabel;
        private UISlider currentProgressBar;
        private UISlider addProgressBar;
        private UILabel expLabel;

        private UIHeroUpAttrItem attrItem1;
        private UIHeroUpAttrItem attrItem2;
        private List<UITreatureCostItem> costItemList;
        private UIHeroUpProductItem costGoldItem;
        private UIHeroUpProductItem haveGoldItem;

        private SimpleButton levelBtn;
        private SimpleButton autoAddBtn;

        private UIEffect uiEffect;

        private CommonItemData itemData;
        private TreasureItemTemplate template;

        /// <summary>
        /// Strength-master level of the item as of the last SetData or successful upgrade. A tip is
        /// shown only when a later level is higher.
        /// </summary>
        private int lastMasterLevel;

        public ContentTreasureLevelUp()
        {
            Load("Treasure/Content_LevelUp");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            canLevelObj = FindChild("CanLevel");
            canLevelObj.SetActive(false);
            currentProgressBar = FindChildComponent<UISlider>("ProgressBar_Current");
            addProgressBar = FindChildComponent<UISlider>("ProgressBar_Add");
            expLabel = FindChildComponent<UILabel>("Label_Exp");
            currentLevelLabel = FindChildComponent<UILabel>("Label_CurrentLevel");
            targetLevelLabel = FindChildComponent<UILabel>("Label_TargetLevel");

            attrItem1 = new UIHeroUpAttrItem(FindChild("AttrItem0"));
            attrItem2 = new UIHeroUpAttrItem(FindChild("AttrItem1"));
            costItemList = new List<UITreatureCostItem>();

            // One cost slot is created per MaxCostCount, named CostItem0, CostItem1 and so on.
            // SHOW_SWALLOW_TREATURE_LIST later indexes this list up to the same count.
            for (int i = 0; i < TreasureDetailManager.Singleton.MaxCostCount; i++)
            {
                UITreatureCostItem item = new UITreatureCostItem(FindChild("CostItem" + i));
                costItemList.Add(item);
            }

            costGoldItem = new UIHeroUpProductItem(FindChild("Cost_Gold"));
            haveGoldItem = new UIHeroUpProductItem(FindChild("Have_Gold"));

            levelBtn = FindChildComponent<SimpleButton>("SimpleButton_Level");
            autoAddBtn = FindChildComponent<SimpleButton>("SimpleButton_AutoAdd");

            levelBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnLevelUp");
            autoAddBtn.Label = Lang.GetValue(MoudleName.heroWindow, "btnAudoAdd");

            uiEffect = new UIEffect(FindChild("UIEffect_LevelUp").transform);

            AddMouseClickEvent(levelBtn.gameObject, OnLevelUp);
            AddMouseClickEvent(autoAddBtn.gameObject, OnAutoAdd);

            // The event key is the property-changed prefix with the silver property id appended.
            // OnDestroy must build the exact same string to unsubscribe.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SILVER, ON_CHARACTER_SILVER_CHANGED);
            NotificationManager.Instance.Subscribe(TreasureDetailManager.TEST_TREATURE_LEVELUP_RESULT, TEST_TREATURE_LEVELUP_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_SILVER, ON_CHARACTER_SILVER_CHANGED);
            NotificationManager.Instance.UnSubscribe(TreasureDetailManager.TEST_TREATURE_LEVELUP_RESULT, TEST_TREATURE_LEVELUP_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, GC_ENHANCE_TREASURE_SUCC);
        }

        public void SetData(CommonItemData data, TreasureItemTemplate template)
        {
            itemData = data;
            this.template = template;
            uiEffect.IsActive = false;
            Refresh();
            // Taken after Refresh, as the baseline that GC_ENHANCE_TREASURE_SUCC compares against.
            lastMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByEquip(StrengthMasterManager.treasure_level, itemData);
        }

        private void Refresh()
        {
            bool canLevel = false;
            // The added-exp bar is hidden when no exp is pending from selected treasures.
            addProgressBar.gameObject.SetActive(TreasureDetailManager.Singleton.Exp != 0);
            int currentLevel = itemData.level; 
            int maxExp = TreasureManager.Singleton.GetTreasureLevelExp(template, currentLevel);
            // When the pending selection raises the target level above the current one, the add
            // bar is drawn full and the current bar is hidden. Otherwise both bars are shown
            // against the current level's requirement. For example, curExp 30, pending Exp 50 and
            // maxExp 100 give a current bar of 0.3, an add bar of 0.8 and the label "80/100".
            if (currentLevel < TreasureDetailManager.Singleton.Level)
            {
                canLevel = true;
                currentProgressBar.gameObject.SetActive(false);
                addProgressBar.value = 1;
            }
            else
            {
                currentProgressBar.gameObject.SetActive(true);
                currentProgressBar.value = (float)itemData.curExp / maxExp;
                addProgressBar.value = (TreasureDetailManager.Singleton.Exp + itemData.curExp) / (float)maxExp;
            }
            
            currentLevelLabel.text = "" + currentLevel;
            targetLevelLabel.text = "" + TreasureDetailManager.Singleton.Level;
            expLabel.text = string.Format("{0}/{1}", TreasureDetailManager.Singleton.Exp + itemData.curExp, maxExp);
            canLevelObj.SetActive(canLevel);

            int index = 0;
            int key1 = 0;
            int key2 = 0;
            double value1 = 0;
            double value2 = 0;
            // Only two attribute rows exist. The first dictionary entry fills row one; every later
            // entry overwrites row two, so with more than two entries the last one wins. A row
            // whose key stays 0 is hidden further down.
            Dictionary<int, double> currentAttr = TreasureManager.Singleton.GetTreasureLevelAttrs(itemData.level, template);
            foreach (KeyValuePair<int, double> kvp in currentAttr)
            {
                if (index == 0)
                {
                    key1 = kvp.Key;
                    value1 = kvp.Value;
                }
                else
                {
                    key2 = kvp.Key;
                    value2 = kvp.Value;
                }
                index++;
            }

            attrItem1.CurrentValue = PropertiesType.GetAttrValue(key1, value1);
            attrItem2.CurrentValue = PropertiesType.GetAttrValue(key2, value2);

            Dictionary<int, double> nextAttr = TreasureManager.Singleton.GetTreasureLevelAttrs(TreasureDetailManager.Singleton.Level, template);
            // An attribute missing at the target level counts as 0. Each row's increase is target
            // minus current; for example 120 at the target level against 100 now shows +20.
            double target1 = nextAttr.ContainsKey(key1) ? nextAttr[key1] : 0;
            double target2 = nextAttr.ContainsKey(key2) ? nextAttr[key2] : 0;

            attrItem1.Title = PropertiesType.GetNameByKey(key1);
            attrItem2.Title = PropertiesType.GetNameByKey(key2);
            attrItem1.SetAddValue(PropertiesType.GetAttrValue(key1, target1 - value1), canLevel);
            attrItem2.SetAddValue(PropertiesType.GetAttrValue(key2, target2 - value2), canLevel);

            attrItem1.IsActive = key1 != 0;
            attrItem2.IsActive = key2 != 0;

            // Both refreshers are called directly with null, because they are also notification
            // handlers and do not read their argument.
            SHOW_SWALLOW_TREATURE_LIST(null);
            ON_CHARACTER_SILVER_CHANGED(null);
        }

        private void SHOW_SWALLOW_TREATURE_LIST(MessageObject eb)
        {
            int count = TreasureDetailManager.Singleton.costList.Count;
            // Slots below costList.Count show the selected treasures. The remaining slots are
            // cleared to index 0 in their empty, add-sprite state.
            for (int i = 0; i < TreasureDetailManager.Singleton.MaxCostCount; i++)
            {
                UITreatureCostItem item = costItemList[i];
                if (i < count)
                {
                    item.SetData(TreasureDetailManager.Singleton.costList[i], true);
                }
                else
                {
                    item.SetData(0, false);
                }
            }
        }

        void ON_CHARACTER_SILVER_CHANGED(MessageObject eb)
        {
            // Shows owned silver from the player model next to the silver cost of the current
            // selection; both use the same first argument 3.
            haveGoldItem.SetData(3, true, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER), false);
            costGoldItem.SetData(3, false, TreasureDetailManager.Singleton.Sliver);
        }

        void GC_ENHANCE_TREASURE_SUCC(MessageObject eb)
        {
            // The second element of the message payload is the number of levels gained, read as a
            // short.
            object[] os = (object[])eb.MsgValue;
            short enhanceLvl = (short)os[1];
            float time = 0.7f;
            // Each cost slot plays its fly-out effect over 0.7 seconds; slots that are empty skip
            // it themselves. The level-up effect and tips wait the same time through DelayExcute.
            for (int i = 0; i < costItemList.Count; i++)
            {
                UITreatureCostItem item = costItemList[i];
                item.PlayEffect(time);
            }

            // Pending exp is captured before ResetData runs, so the no-level-gained tip can still
            // show how much was added.
            int addExp = TreasureDetailManager.Singleton.Exp;
            TreasureDetailManager.Singleton.ResetData();
            SHOW_SWALLOW_TREATURE_LIST(null);

            GameUtils.DelayExcute(time, delegate()
            {
                uiEffect.IsActive = true;
                uiEffect.Load("eff_515_bwjinglian_fsg", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                uiEffect.SetShaderRenderQueue(4800, false);
                AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnCardlevelup);
                if (enhanceLvl > 0)
                {
                    int offset = 0;
                    // One green bubble per attribute in the template's AttrAmends, each 0.1 higher
                    // than the last. The gain is levels gained times the per-level add value: 2
                    // levels at 15 per level shows +30. The success text is stacked above them.
                    foreach (int key in template.AttrAmends.Keys)
                    {
                        double value = enhanceLvl * TreasureManager.Singleton.GetTreasureAddValue(template, key);
                        string tipText = PropertiesType.GetNameByKey(key) + PropertiesType.GetAttrValue(key, value, true);
                        TipManager.Instance.Bubble(tipText, new UnityEngine.Vector3(0, 0.1f * offset), Styles.STYLE_GREEN_TIP_Label);
                        offset++;
                    }

                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "levelSuccTip", itemData.level), new UnityEngine.Vector3(0, 0.1f * offset), Styles.STYLE_GREEN_TIP_Label);
                }
                else
                {
                    TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "levelSuccTip2", addExp), null, Styles.STYLE_GREEN_TIP_Label);
                }

                // The record is fetched again by its index, so the refreshed view and the
                // manager's currentTreasureData both use the post-upgrade level and exp.
                itemData = ItemManager.Singleton.GetTreasureDataByIndex(itemData.index);
                TreasureDetailManager.Singleton.currentTreasureData = itemData;
                Refresh();
                int lvl = StrengthMasterManager.Singleton.GetMasterLevelByEquip(StrengthMasterManager.treasure_level, itemData);
                // The master-level tip is placed just below the others and only when the level has
                // risen. The new level becomes the baseline for the next upgrade.
                if (lvl > lastMasterLevel)
                {
                    lastMasterLevel = lvl;
                    TipManager.Instance.Bubble(StrengthMasterManager.Singleton.GetChangeTip(StrengthMasterManager.treasure_level, lvl), new UnityEngine.Vector3(0, -0.1f), Styles.STYLE_GREEN_TIP_Label);
                }
            });
        }

        void TEST_TREATURE_LEVELUP_RESULT(MessageObject eb)
        {
            Refresh();
        }

        private void OnAutoAdd(object sender, System.EventArgs e)
        {
            TreasureDetailManager.Singleton.AutoAddTreasure();
            SHOW_SWALLOW_TREATURE_LIST(null);
            // If auto-add still leaves the selection empty, the player is told to pick treasures
            // manually.
            if (TreasureDetailManager.Singleton.costList.Count <= 0)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "needSelect"), null, Styles.STYLE_GREEN_TIP_Label);
            }
        }

        private void OnLevelUp(object sender, System.EventArgs e)
        {
            // Sends the item index and the current selection. The visual outcome is handled when
            // GC_ENHANCE_TREASURE_SUCC arrives.
            ItemCGMessage.CG_ENHANCE_TREASURE(itemData.index, TreasureDetailManager.Singleton.costList);
        }
    }
}
