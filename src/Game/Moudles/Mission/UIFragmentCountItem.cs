/*
 * Shows how many fragments of one hero or equipment item the player owns against the count needed
 * to compose it, as "owned/needed", and raises the owned count as raid sweep rewards arrive.
 * SetData must run first: it fixes which reward type to count and reads both numbers from
 * HeroManager or ItemManager. RaidClearHandler then adds matching drops from each
 * GC_RAID_CLEAR_REWARDS notification. SweepItemData holds one row of sweep results for the sweep
 * window's list.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    public class UIFragmentCountItem : UIView
    {
        public UIFragmentCountItem(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.fragmentNameLbl = this.FindChildComponent<UILabel>("Name");
            this.fragmentCountLbl = this.FindChildComponent<UILabel>("Count");
            // The subscription lasts as long as the view, and OnDestroy removes it, so a destroyed
            // item stops receiving reward updates.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_CLEAR_REWARDS, RaidClearHandler);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_CLEAR_REWARDS, RaidClearHandler);
        }
        /// <summary>
        /// 回调通知
        /// </summary>
        private void RaidClearHandler(MessageObject eb)
        {
            // The payload is an object array. Index 0 is the flat drop list, and index 1 lists how
            // many consecutive drops belong to each sweep; for example, lengths [2, 3] cover drops
            // 0-1 and 2-4.
            var data = (object[])eb.MsgValue;
            List<DropInfoData> drops = data[0] as List<DropInfoData>;
            List<int> lenthList = data[1] as List<int>;

            int lenthListCount = lenthList.Count;

            int startIndex = 0;

            int rewardType = (int)this.rewardType;

            for (int index = 0; index < lenthListCount; index++)
            {
                // GetRange throws if a length runs past the end of the drop list, so the lengths
                // must sum to at most drops.Count.
                List<DropInfoData> datas = drops.GetRange(startIndex, lenthList[index]);

                for (var i = 0; i < datas.Count; i++)
                {
                    var rewardData = datas[i];
                    //碎片类型判断
                    if (rewardData.dropType == rewardType)
                    {
                        // The count only grows from the value SetData read; for example, 7/30 plus
                        // a drop of 2 shows 9/30.
                        fragmentCount += rewardData.dropCount;
                        this.fragmentCountLbl.text = fragmentCount + "/" + composeCount;
                    }
                }
                startIndex += lenthList[index];
            }
        }

        /// <summary>
        /// 设置掉落数据
        /// </summary>
        /// <param name="type">掉落类型</param>
        /// <param name="rewardId">碎片模版id</param>
        public void SetData(RewardConstent.RewardType type, int rewardId)
        {
            rewardType = type;

            // Only the two fragment types set counts and labels; any other type only changes which
            // drops RaidClearHandler counts.
            switch (type)
            {
                case RewardConstent.RewardType.HeroFragmet:
                    var heroDic = HeroManager.Singleton;
                    HeroTemplate heroTemplate = heroDic.GetHeroTemplate(rewardId);
                    composeCount = heroTemplate.ComposeCount;
                    fragmentCount = heroDic.GetHeroSpriteCountByTempId(rewardId);
                    fragmentCountLbl.text = fragmentCount + "/" + composeCount;
                    fragmentNameLbl.text = heroTemplate.Name;
                    break;
                case RewardConstent.RewardType.ItemFragment:
                    var itemDic = ItemManager.Singleton;
                    EquipItemTemplate template = itemDic.GetEquipItemTemplateById(rewardId);
                    // When no template is found, the counts and labels keep whatever the previous
                    // SetData left.
                    if (template != null)//有可能为空，要判空补救
                    {
                        composeCount = template.ComposeNeedCount;
                        fragmentCount = itemDic.GetEquipChipCountByTemplateId(rewardId);
                        fragmentCountLbl.text = fragmentCount + "/" + composeCount;
                        fragmentNameLbl.text = template.Name;
                    }
                    break;
                default:
                    break;
            }
        }
        UILabel fragmentNameLbl;
        UILabel fragmentCountLbl;
        RewardConstent.RewardType rewardType;
        int fragmentCount;
        int composeCount;
    }

    /// <summary>
    /// 副本扫荡item信息数据
    /// </summary>
    public class SweepItemData
    {
        public int StageTempId;
        public int Diffculty;
        /// <summary>
        /// The 1-based sweep number shown for the row; WindowStageSweep fills it from its clear
        /// counter.
        /// </summary>
        public int Index;
        public List<DropInfoData> DropInfoDatas;
        /// <summary>
        /// The experience reported with the clear reward message, copied into each row built from
        /// that message.
        /// </summary>
        public int Exp;
    }
}
