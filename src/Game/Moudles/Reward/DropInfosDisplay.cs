/*
 * Lays out reward tiles under the root's "Grid" child, which may carry an NGUI UIGrid or a
 * UITable. Callers either call a ShowDrops overload or assign Data. The Data setter passes a
 * changed value to OnData: a List<DropInfoData> goes to the DropInfoData overload, and any other
 * value is read as a reward template id whose Rewards are shown. Both overloads clear the
 * container, then build one UIRewardItem per usable entry with the options fixed at construction,
 * then flag the container to reposition.
 */
namespace Assets.Scripts.Game.Moudles.Reward
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Template.reward;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class DropInfosDisplay : UIView
    {
        private UIGrid dropGrid;
        /// <summary>
        /// Copied into each tile's IsEnable, so false switches off every tile's root collider.
        /// </summary>
        private bool isEnable = true;
        private UITable dropTable;
        private Transform noDropTips;
        private object data;
        private readonly bool showName;
        private readonly bool showCount;
        private readonly RewardStyle rewardStyle;
        private readonly int iconSize;
        private readonly bool showIcon;

        /// <summary>
        /// Wraps an existing root object rather than loading a prefab. iconSize, 108 by default, is
        /// applied only to Normal-style tiles; the other flags go to every tile's constructor.
        /// </summary>
        public DropInfosDisplay(GameObject root, bool showName = false, bool showCount = false, RewardStyle style = RewardStyle.Normal, int iconSize = 0x6c, bool showIcon = true, bool isEnable = true)
        {
            base.ViewRoot = root;
            this.showName = showName;
            this.showCount = showCount;
            this.rewardStyle = style;
            this.iconSize = iconSize;
            this.showIcon = showIcon;
            this.isEnable = isEnable;
        }

        public override void Clear()
        {
            // Tiles are child objects of the container, so destroying the children removes every
            // tile from an earlier ShowDrops.
            if (this.dropGrid != null)
            {
                GameUtils.DestroryChildren(this.dropGrid.transform);
            }
            if (this.dropTable != null)
            {
                GameUtils.DestroryChildren(this.dropTable.transform);
            }
        }

        private void OnData(object value)
        {
            if (value != null)
            {
                List<DropInfoData> source = value as List<DropInfoData>;
                if (source != null)
                {
                    this.ShowDrops(source);
                }
                else
                {
                    // Any value that is not a List<DropInfoData> is unboxed as an int reward id;
                    // an id with no template leaves the current tiles as they are.
                    int rewardId = (int) value;
                    RewardTemplate rewardTemplateById = RewardManager.Instance.GetRewardTemplateById(rewardId);
                    if (rewardTemplateById != null)
                    {
                        List<RewardInfo> rewards = rewardTemplateById.Rewards;
                        this.ShowDrops(rewards);
                    }
                }
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // The table is looked up only when no UIGrid is found, so at most one of the two
            // fields is set.
            this.dropGrid = base.FindChildComponent<UIGrid>("Grid");
            if (this.dropGrid == null)
            {
                this.dropTable = base.FindChildComponent<UITable>("Grid");
            }
            this.noDropTips = base.FindChildComponent<Transform>("NoDropTips");
        }

        public void ShowDrops(List<RewardInfo> rewards)
        {
            // A null list returns at once without clearing, so tiles from the last call stay
            // visible.
            if (rewards != null)
            {
                this.Clear();
                Transform parent = (this.dropGrid != null) ? this.dropGrid.transform : this.dropTable.transform;
                int count = rewards.Count;
                if (this.noDropTips != null)
                {
                    // The tip follows the raw entry count, before zero ids are skipped: an empty
                    // list shows it, while a list holding one entry with Id 0 hides it and creates
                    // no tile.
                    this.noDropTips.gameObject.SetActive(count == 0);
                }
                foreach (RewardInfo info in rewards)
                {
                    if (info.Id != 0)
                    {
                        UIRewardItem item = new UIRewardItem(parent, this.showName, this.showCount, this.rewardStyle, this.showIcon);
                        if (this.rewardStyle == RewardStyle.Normal)
                        {
                            item.SetSize(this.iconSize);
                        }
                        item.SetData((RewardConstent.RewardType) info.RewardType, info.Id, info.Count);
                        item.IsEnable = this.isEnable;
                    }
                }
                if (this.dropGrid != null)
                {
                    // Asks NGUI to run the layout again on its next update so the new tiles are
                    // placed in order.
                    this.dropGrid.repositionNow = true;
                }
                if (this.dropTable != null)
                {
                    this.dropTable.repositionNow = true;
                }
            }
        }

        public void ShowDrops(IEnumerable<DropInfoData> dropInfoDatas)
        {
            // Unlike the RewardInfo overload, this one leaves noDropTips alone, and every non-null
            // entry becomes a tile whatever its template id.
            this.Clear();
            Transform parent = (this.dropGrid != null) ? this.dropGrid.transform : this.dropTable.transform;
            foreach (DropInfoData data in dropInfoDatas)
            {
                if (data != null)
                {
                    UIRewardItem item = new UIRewardItem(parent, this.showName, this.showCount, this.rewardStyle, this.showIcon);
                    if (this.rewardStyle == RewardStyle.Normal)
                    {
                        item.SetSize(this.iconSize);
                    }
                    item.SetData((RewardConstent.RewardType) data.dropType, data.dropTemplateId, data.dropCount);
                    item.IsEnable = this.isEnable;
                }
            }
            if (this.dropGrid != null)
            {
                this.dropGrid.repositionNow = true;
            }
            if (this.dropTable != null)
            {
                this.dropTable.repositionNow = true;
            }
        }

        public UIGrid Grid
        {
            get
            {
                return this.dropGrid;
            }
        }

        public object Data
        {
            get
            {
                return this.data;
            }
            set
            {
                // Reference comparison: an equal reward id boxed separately still counts as a
                // change and rebuilds the tiles.
                if (this.data != value)
                {
                    this.data = value;
                    this.OnData(value);
                }
            }
        }
    }
}
