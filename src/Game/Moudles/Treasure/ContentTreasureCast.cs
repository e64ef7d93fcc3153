/*
 * Provides the treasure casting tab. It shows the current item and, for 5-star templates only, the
 * item the template's CastingOutPut produces, together with the level it would reach and the gold
 * cost. The cast button checks gold, asks for confirmation, shows a loading state and sends
 * CG_TREASURE_CASTING with the item's index. The GC_TREASURE_CASTING_SUCC notification then clears
 * the loading state and loads the new item by index. It shows the before/after result, runs
 * SetData again, and stores the new item on TreasureDetailManager. CastItem is the sub-view used
 * for both the current and target columns.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
    class ContentTreasureCast : UIWindow
    {
        CastItem currentCastItem;
        CastItem targetCastItem;
        UISprite arrowSprite;
        UILabel redTipLabel;
        SimpleLabel goldLabel;

        SimpleButton castBtn;

        CommonItemData commonItemData;
        Template.item.TreasureItemTemplate template;
        public ContentTreasureCast()
        {
            // Loads the tab's prefab in the constructor; OnInitComponents then looks up its
            // children.
            Load("Treasure/Content_Cast");
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            currentCastItem = new CastItem(FindChild("CurrentItem"));
            targetCastItem = new CastItem(FindChild("TargetItem"));
            arrowSprite = this.FindChildComponent<UISprite>("Sprite_Arrow");
            redTipLabel = this.FindChildComponent<UILabel>("Label_RedTip");
            goldLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            castBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Cast");
            castBtn.Label = Lang.GetValue(MoudleName.treasureWindow, "btnCast");
            redTipLabel.text = Lang.GetValue(MoudleName.treasureWindow, "canntCast2");

            AddMouseClickEvent(castBtn.gameObject, OnClickCast);
            AddChildMouseClickEvent("IconButton_Help", OnClickHelp);

            // Subscribed here and removed in OnDestroy.
            NotificationManager.Instance.Subscribe("GC_TREASURE_CASTING_SUCC", GC_TREASURE_CASTING_SUCC);
        }

        private void OnClickHelp(object sender, EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_COMMON_HELP, HelpType.treasureCast);
        }

        public void SetData(CommonItemData data, Template.item.TreasureItemTemplate template)
        {
            commonItemData = data;
            this.template = template;
            // Only 5-star templates can be cast; other stars show the current item alone, centred,
            // with the red tip.
            bool canCast = (template.Star == 5) ? true : false;
            currentCastItem.SetData(template, data.level, data.washLevel);
            if (canCast)
            {
                // Shifts the current item left to x -300 so the target can sit beside it; the else
                // branch recentres it at x 0.
                currentCastItem.ViewRoot.transform.localPosition = new Vector3(-300f, 21f);
                targetCastItem.IsActive = true;
                var targetTemplate = ItemManager.Singleton.GetTreasureTemplateById(template.CastingOutPut);
                // The target level is not copied across; the current item's total experience is
                // spent against the target template's level table.
                int lvl = GetCastLevel(data.level, data.curExp, template, targetTemplate);
                // Passing false gives the target column the castAttrTitle2 heading; the refine
                // level carries over unchanged.
                targetCastItem.SetData(targetTemplate, lvl, data.washLevel, false);
                goldLabel.Content = GetCost().ToString();
            }
            else
            {
                currentCastItem.ViewRoot.transform.localPosition = new Vector3(0f, 21f);
                targetCastItem.IsActive = false;
            }

            arrowSprite.gameObject.SetActive(canCast);
            redTipLabel.gameObject.SetActive(!canCast);

            goldLabel.IsActive = canCast;
            castBtn.IsActive = canCast;
        }

        private int GetCastLevel(int curLevel, int curExp, Template.item.TreasureItemTemplate curItemTemplate, Template.item.TreasureItemTemplate targetTemplate)
        {
            // UpLvlExps[i] is read as the experience from level i to i+1, with index 0 never used.
            // Example: level 3, curExp 10 and a current table [_,100,200] give a total of 310.
            int totalExp = curExp;
            for (int i = 1; i < curLevel; i++)
            {
                totalExp += curItemTemplate.UpLvlExps[i];
            }
            // The target level is capped at the table's Count; experience left over after the last
            // affordable level is dropped.
            int maxLvl = targetTemplate.UpLvlExps.Count;
            int targetLvl = 1;
            // Example: 310 experience against a target table [_,150,150,400,500] spends 150 to
            // reach level 2 and 150 more to reach level 3. The remaining 10 is below 400, so the
            // result is 3.
            for (int i = 1; i < maxLvl; i++)
            {
                int expNeeded = targetTemplate.UpLvlExps[i];
                if (totalExp < expNeeded)
                    break;
                totalExp -= expNeeded;
                targetLvl++;
            }
            return targetLvl;
        }

        private void OnClickCast(object sender, EventArgs e)
        {
            // Checks gold before confirming, so a confirmation never appears for an unaffordable
            // cast.
            int cost = GetCost();
            if (cost > PlayerModelLocator.Singleton.TotalGold)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
                return;
            }

            string tip = Lang.GetValue(MoudleName.treasureWindow, "castGoldTip", cost);
            string btn = Lang.GetValue(MoudleName.treasureWindow, "btnCast");

            // The message is sent only after the player confirms; SetLoading(true, 5) is undone by
            // SetLoading(false, 5) in the success handler.
            GameUtils.CostGoldConfirm(tip, btn, delegate ()
            {
                SetLoading(true, 5);
                //发送铸造消息
                ItemCGMessage.CG_TREASURE_CASTING(commonItemData.index);
            });
        }

        private int GetCost()
        {
            var config = ItemManager.Singleton.GetItemConfigTemplate;

            List<int> costList = config.CastingCostList;
            int cost = 0;
            // The refine level indexes the cost list, and any refine level past the end uses the
            // last entry. Example: with [100,200,300], refine level 1 costs 200 and refine level 5
            // costs 300.
            if (costList.Count > commonItemData.washLevel)
            {
                cost = costList[commonItemData.washLevel];
            }
            else
            {
                cost = costList[costList.Count - 1];
            }
            return cost;
        }

        private void GC_TREASURE_CASTING_SUCC(MessageObject eb)
        {
            // The notification's MsgValue carries the cast item's inventory index as a short.
            short index = (short)eb.MsgValue;

            SetLoading(false, 5);

            // The pre-cast values are captured before commonItemData is replaced, so the success
            // window can compare the item before and after.
            int curTempid = commonItemData.templateId;
            int curLvl = commonItemData.level;
            int curWashLvl = commonItemData.washLevel;

            commonItemData = ItemManager.Singleton.GetTreasureDataByIndex(index);

            int targetTempId = commonItemData.templateId;
            int targetRvl = commonItemData.level;
            int targetWashLvl = commonItemData.washLevel;

            WindowCastSuccess.ShowResult(curTempid, curLvl, curWashLvl, targetTempId, targetRvl, targetWashLvl);

            template = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
            // SetData runs again on the new template; if the result is not 5-star, the tab
            // switches to the non-castable layout.
            SetData(commonItemData, template);

            // Publishes the new data and template as the current treasure on
            // TreasureDetailManager.
            TreasureDetailManager.Singleton.currentTreasureData = commonItemData;
            TreasureDetailManager.Singleton.currentItemTemplate = template;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_TREASURE_CASTING_SUCC", GC_TREASURE_CASTING_SUCC);
        }
    }

    /// <summary>
    /// Shows one item column, with its name, type, icon, level and refine level, and up to two
    /// attributes from level and two from refine, built on a child object passed in.
    /// </summary>
    class CastItem : UIView
    {
        UIPlus equipNameLabel;
        UILabel equipTypeLabel;
        Image iconImage;
        Image itemEffectImage;
        UILabel attrTitleLabel;
        SimpleLabel leveLabel;
        SimpleLabel lvlAttr1Label;
        SimpleLabel lvlAttr2Label;
        SimpleLabel refineLabel;
        SimpleLabel refAttr1Label;
        SimpleLabel refAttr2Label;
        public CastItem(GameObject obj)
        {
            ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            equipNameLabel = this.FindChildComponent<UIPlus>("Label_EquipName");
            equipTypeLabel = this.FindChildComponent<UILabel>("Label_EquipType");
            iconImage = this.FindChildComponent<Image>("Image_Icon");
            itemEffectImage = this.FindChildComponent<Image>("Image_ItemEffect");
            attrTitleLabel = this.FindChildComponent<UILabel>("Label_AttrTitle");
            leveLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Level");
            lvlAttr1Label = this.FindChildComponent<SimpleLabel>("SimpleLabel_LvlAttr1");
            lvlAttr2Label = this.FindChildComponent<SimpleLabel>("SimpleLabel_LvlAttr2");
            refineLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Refine");
            refAttr1Label = this.FindChildComponent<SimpleLabel>("SimpleLabel_RefineAttr1");
            refAttr2Label = this.FindChildComponent<SimpleLabel>("SimpleLabel_RefineAttr2");

            leveLabel.Title = Lang.GetValue(MoudleName.equipWindow, "upTitle");
            refineLabel.Title = Lang.GetValue(MoudleName.equipWindow, "refineLevelTitle");
        }

        internal void SetData(Template.item.TreasureItemTemplate treasureItemTemplate, int level, int refineLvl, bool isCurrent = true)
        {
            // A null template leaves the column exactly as it was.
            if (treasureItemTemplate == null)
                return;
            equipNameLabel.Text = treasureItemTemplate.Name;
            equipNameLabel.Color = ColorType.GetColorByStar(treasureItemTemplate.Star);
            equipTypeLabel.text = string.Format("【{0}】", EquipType.GetEquipNameBySubType(treasureItemTemplate.SubType));
            iconImage.Source = ResourcePath.GetItemImage(treasureItemTemplate.IconId.ToString());
            itemEffectImage.Source = ResourcePath.GetEquipEffect(EquipType.GetEquipEffectByStar(treasureItemTemplate.Star));
            attrTitleLabel.text = isCurrent ? Lang.GetValue(MoudleName.treasureWindow, "castAttrTitle1") : Lang.GetValue(MoudleName.treasureWindow, "castAttrTitle2");
            leveLabel.Content = level.ToString();
            // The first two dictionary entries, in enumeration order, fill the two rows, and a key
            // of 0 hides its row. Extra entries are ignored. With fewer than two entries, the rows
            // not written keep their previous state.
            var dic = Manager.TreasureManager.Singleton.GetTreasureLevelAttrs(level, treasureItemTemplate);
            int count = 0;
            foreach (var item in dic)
            {
                int key = item.Key;
                if (count == 0)
                {
                    lvlAttr1Label.IsActive = key != 0;
                    lvlAttr1Label.Title = PropertiesType.GetNameByKey(key);
                    lvlAttr1Label.Content = PropertiesType.GetAttrValue(key, item.Value);
                }
                else if (count == 1)
                {
                    lvlAttr2Label.IsActive = key != 0;
                    lvlAttr2Label.Title = PropertiesType.GetNameByKey(key);
                    lvlAttr2Label.Content = PropertiesType.GetAttrValue(key, item.Value);
                }
                count++;
            }
            refineLabel.Content = refineLvl.ToString();
            var dic2 = Manager.TreasureManager.Singleton.GetTreasureRefineAttrs(refineLvl, treasureItemTemplate);
            count = 0;
            // Same two-row filling for the refine attributes; the loop stops after the second
            // entry.
            foreach (var item in dic2)
            {
                int key = item.Key;
                if (count == 0)
                {
                    refAttr1Label.IsActive = key != 0;
                    refAttr1Label.Title = PropertiesType.GetNameByKey(key);
                    refAttr1Label.Content = PropertiesType.GetAttrValue(key, item.Value);
                }
                else if (count == 1)
                {
                    refAttr2Label.IsActive = key != 0;
                    refAttr2Label.Title = PropertiesType.GetNameByKey(key);
                    refAttr2Label.Content = PropertiesType.GetAttrValue(key, item.Value);
                    break;
                }
                count++;
            }
        }
    }
}
