/*
 * Displays one sweep result row. OnInitComponents caches the reward labels, the localized title
 * pattern and the no-drop tip once, and each later OnData call fills them from a SweepItemData.
 * Silver comes from the raid manager using the stage template, the chosen difficulty group and the
 * player's VIP level. Hero spirit comes from the difficulty group, and experience comes straight
 * from the item data. Drops go to one DropInfosDisplay created on first use.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    public class UISweepItem : ListItem
    {
        UILabel moneyLbl;
        UILabel soulLbl;
        UILabel expLbl;
        DropInfosDisplay dropInfosDisplay;
        UILabel titleLbl;
        string titleTemplate;

        Transform noDropTips;

        public UISweepItem()
        {
            Load("Mission/UISweepItem",null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            moneyLbl = FindChildComponentByPath<UILabel>("Layer-Rewards/Reward0/Value");
            soulLbl = FindChildComponentByPath<UILabel>("Layer-Rewards/Reward1/Value");
            expLbl = FindChildComponentByPath<UILabel>("Layer-Rewards/Reward2/Value");
            titleLbl = FindChildComponentByPath<UILabel>("Layer-Title/TimesLbl");
            // Read once here and filled with the row index in OnData, so the localized text needs
            // a {0} slot.
            titleTemplate = Lang.GetValue(MoudleName.raid, "times");
            
            noDropTips = FindChild("NoDropTips").transform;

            noDropTips.GetComponent<UILabel>().text = Lang.GetValue(MoudleName.raid, "noDropTip");
        }

        protected override void OnData()
        {
            // Any other data type leaves the row showing whatever it last displayed.
            SweepItemData sweepItemData = Data as SweepItemData;
            if (sweepItemData == null)
                return;

            int stageTempId = sweepItemData.StageTempId;
            int diffculty = sweepItemData.Diffculty;
            RaidStageTemplate raidStageTemplate = Manager.RaidManager.Instance.GetRaidStageTemplate(stageTempId);
            // Difficulty is 1-based here: difficulty 1 picks DifficultyGroup[0], and difficulty 3
            // picks DifficultyGroup[2].
            DifficultyGrop difficultyGrop = raidStageTemplate.DifficultyGroup[diffculty - 1];
            int vipLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_VIP_LEVEL);
            moneyLbl.text = Manager.RaidManager.Instance.GetSliverDropCount(raidStageTemplate, difficultyGrop, vipLevel).ToString();
            soulLbl.text = difficultyGrop.DropHeroSpirit.ToString();
            expLbl.text = sweepItemData.Exp.ToString();
            titleLbl.text = string.Format(titleTemplate, GameUtils.GetChinaNumber(sweepItemData.Index));
            // Built on the first OnData only and reused afterwards, so later data assignments
            // replace its Data instead of adding new displays.
            if(dropInfosDisplay == null)
            {
                dropInfosDisplay = new DropInfosDisplay(this.gameObject,true,true,RewardStyle.Normal,90,true,true);
            }
            List<DropInfoData> currentDropInfos = sweepItemData.DropInfoDatas;
            dropInfosDisplay.Data = currentDropInfos;
            // The tip appears when the drop list is null or has no entries, for example a sweep
            // that yielded only silver and experience.
            noDropTips.gameObject.SetActive(currentDropInfos == null||currentDropInfos.Count == 0);
        }
    }
}
