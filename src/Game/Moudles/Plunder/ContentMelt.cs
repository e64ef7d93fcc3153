/*
 * Drives a melt tab wrapped around a supplied GameObject. The player picks a treasure template
 * from meltList, adds an owned treasure through WindowSelectMeltTreasure, pays a gold cost and
 * receives that template's first debris fragment. SetData fills the list and resets the added
 * slot, and OnSelect shows the chosen template with its target fragment, two attributes and the
 * cost. Melting checks the slot and the gold, asks for confirmation, then sends the slot index
 * with the selected template id. The success handler clears the slot and plays an effect; two
 * seconds later it shows the prize and requests fresh plunder info.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Plunder
{
    class ContentMelt : UIWindow
    {
        private UIList meltList;
        private UIRewardItem treatureItem;
        private UIPlus fragNameLabel;
        private UILabel canComposeLabel;
        private SimpleLabel attr1Label;
        private SimpleLabel attr2Label;
        private SimpleButton addBtn;
        private SimpleButton meltBtn;
        private SimpleLabel goldLabel;
        private UIRewardItem targetItem;
        private UIAddItem addItem;
        /// <summary>
        /// Template picked in meltList, set by OnSelect. It is read when melting and on success, so
        /// a template must be selected before the melt button is used.
        /// </summary>
        private TreasureItemTemplate itemTemplate;
        private UIEffect addItemEffect;
        private UIEffect meltSuccEffect;
        /// <summary>
        /// Depth of the enclosing UIPanel, passed to both effects so their render queue follows the
        /// panel.
        /// </summary>
        private int depth;
        public ContentMelt(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            meltList = FindChildComponent<UIList>("MeltList");
            meltList.Initialize<UIMeltItem>(4);
            meltList.onChange += OnSelect;
            treatureItem = new UIRewardItem(FindChild("TreatureItem").transform);
            fragNameLabel = FindChildComponent<UIPlus>("Label_FragName");
            canComposeLabel = FindChildComponent<UILabel>("Label_CanComposeTip");
            attr1Label = FindChildComponent<SimpleLabel>("SimpleLabel_Attr1");
            attr2Label = FindChildComponent<SimpleLabel>("SimpleLabel_Attr2");
            addBtn = FindChildComponent<SimpleButton>("SimpleButton_Add");
            meltBtn = FindChildComponent<SimpleButton>("SimpleButton_Melt");
            goldLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Gold");
            targetItem = new UIRewardItem(FindChild("TargetItem").transform);
            targetItem.IsEnable = false;
            var tipLabel = FindChildComponent<UILabel>("Label_Tip");
            addItem = new UIAddItem(FindChild("AddItem"));
            addBtn.Label = Lang.GetValue(MoudleName.plunder, "btnAudoAdd");
            meltBtn.Label = Lang.GetValue(MoudleName.plunder, "meltTilte");
            tipLabel.text = Lang.GetValue(MoudleName.plunder, "meltTip");
            addItemEffect = new UIEffect(FindChild("Effect_AddItem").transform);
            meltSuccEffect = new UIEffect(FindChild("Effect_MeltSucc").transform);
            AddMouseClickEvent(addItem.ViewRoot, OnClickSelectTreasure);
            AddMouseClickEvent(addBtn.gameObject, OnClickAudoAdd);
            AddMouseClickEvent(meltBtn.gameObject, OnClickMelt);
            // The select window reports the chosen treasure through one static callback, so the
            // most recently initialised ContentMelt receives it.
            WindowSelectMeltTreasure.OnMeltCommit = OnCommitTreasure;
            NotificationManager.Instance.Subscribe("GC_TREASURE_SMELTING_SUCC", GC_TREASURE_SMELTING_SUCC);
        }

        public void SetData()
        {
            var itemTemplates = ItemManager.Singleton.GoldStarTreasures;
            itemTemplates.Sort(PlunderManager.TreasureCompare);
            meltList.SetDataProvider(itemTemplates);
            // Each refresh clears the added treasure and hides both effects.
            addItem.SetData(null);
            addItemEffect.IsActive = false;
            meltSuccEffect.IsActive = false;
            // If no parent UIPanel is found, depth keeps its previous value.
            UIPanel uiPanel = ViewRoot.GetComponentInParent<UIPanel>();
            if (uiPanel != null)
            {
                depth = uiPanel.depth;
            }
        }

        private void OnSelect()
        {
            itemTemplate = meltList.SelectedItem as TreasureItemTemplate;
            treatureItem.SetData(RewardConstent.RewardType.Item, itemTemplate.Id);
            // The target shown is the first debris entry, the same id that the success tip shows.
            var fragTemplate = ItemManager.Singleton.GetTreasureDebrisTemplate(itemTemplate.Debris[0]);
            targetItem.SetData(RewardConstent.RewardType.TreasureFragment, fragTemplate.Id);
            fragNameLabel.Text = fragTemplate.Name;
            fragNameLabel.Color = ColorType.GetColorByStar(itemTemplate.Star);
            canComposeLabel.text = Lang.GetValue(MoudleName.plunder, "meltCanCompose", itemTemplate.Name);
            // Uses attributes at level 1. Only the first two entries fill labels, any further
            // entries are ignored, and a key of 0 hides its label.
            var dic = TreasureManager.Singleton.GetTreasureLevelAttrs(1, itemTemplate);
            int i = 0;
            foreach (var item in dic)
            {
                int key = item.Key;
                if (i == 0)
                {
                    attr1Label.IsActive = !(key == 0);
                    attr1Label.Title = PropertiesType.GetNameByKey(key);
                    attr1Label.Content = PropertiesType.GetAttrValue(key, item.Value, true);
                }
                else if (i == 1)
                {
                    attr2Label.IsActive = !(key == 0);
                    attr2Label.Title = PropertiesType.GetNameByKey(key);
                    attr2Label.Content = PropertiesType.GetAttrValue(key, item.Value, true);
                }
                i++;
            }
            // The cost comes from the item config template, the same value checked in OnClickMelt.
            goldLabel.Content = ItemManager.Singleton.GetItemConfigTemplate.SmeltingCost.ToString();
        }

        private void OnClickSelectTreasure(object sender, EventArgs e)
        {
            // Passes false where OnClickAudoAdd passes true; the choice comes back through
            // OnMeltCommit to OnCommitTreasure.
            WindowSelectMeltTreasure.OpenSelectTreasure(false);
        }

        private void OnClickAudoAdd(object sender, EventArgs e)
        {   
            // Auto add opens the selector only while the slot is empty.
            if (addItem.commonItemData != null)
            {
                return;
            }
            WindowSelectMeltTreasure.OpenSelectTreasure(true);
        }

        private void OnClickMelt(object sender, EventArgs e)
        {
            if (addItem.commonItemData == null)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.plunder, "pleaseSelectTip"));
                return;
            }
            int cost = ItemManager.Singleton.GetItemConfigTemplate.SmeltingCost;
            // Melting needs gold at least equal to the cost: with a cost of 500, 500 gold passes
            // and 499 fails.
            if (cost > Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
                return;
            }
            string content = Lang.GetValue(MoudleName.plunder, "meltGoldTip", cost);
            string title = Lang.GetValue(MoudleName.plunder, "meltTilte");
            // The request is sent only after confirmation, and loading stays on until the success
            // handler clears it.
            GameUtils.CostGoldConfirm(content, title, delegate
            {
                SetLoading(true, 5, true);
                // Sends the added treasure's slot index and the selected template id.
                Message.Message.ItemCGMessage.CG_TREASURE_SMELTING(addItem.commonItemData.index, itemTemplate.Id);
            });
        }

        private void OnCommitTreasure(CommonItemData commonItemData)
        {
            addItem.SetData(commonItemData);
            // A null item empties the slot and hides the highlight effect; a real item loads the
            // effect at the panel depth.
            addItemEffect.IsActive = commonItemData != null;
            if (commonItemData != null)
            {
                addItemEffect.Load("eff_615_UI_hecheng_biankuang_a", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
                addItemEffect.SetShaderRenderQueue(depth);
            }
        }

        private void GC_TREASURE_SMELTING_SUCC(MessageObject eb)
        {
            SetLoading(false, 5, true);
            OnCommitTreasure(null);
            // Records the melted template id in PlunderManager before the reward is shown.
            PlunderManager.Singleton.GetMeltId = itemTemplate.Id;
            meltSuccEffect.Load("eff_615_UI_hecheng_b", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
            meltSuccEffect.SetShaderRenderQueue(depth);
            // The prize tip waits two seconds while the success effect plays. It shows the first
            // debris fragment with count 1, then requests plunder info and hides the effect.
            GameUtils.DelayExcute(2f, delegate ()
            {
                Reward.WindowPrizeTip.OpenPrizeTip(new List<Template.reward.RewardInfo>
                {
                    new Template.reward.RewardInfo
                    {
                        RewardType = 5,
                        Id = itemTemplate.Debris[0],
                        Count = 1
                    }
                }, string.Empty);
                Message.Message.PlunderCGMessage.CG_REQ_PLUNDER_INFO();
                meltSuccEffect.IsActive = false;
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the subscription made in OnInitComponents.
            NotificationManager.Instance.UnSubscribe("GC_TREASURE_SMELTING_SUCC", GC_TREASURE_SMELTING_SUCC);
        }
    }
}
