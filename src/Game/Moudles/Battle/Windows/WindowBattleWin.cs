/*
 * Victory screen for raid battles. Each showing plays the win effects, restores the drop list's
 * position, configures the star rating for the raid type and fills the drop list. It then rolls
 * the silver counter and experience bar, and finally runs the result pop-in animation. For
 * famous-hero raids, the two soul currencies from the result are appended to the drops as currency
 * rewards. Closing follows the same routes as the defeat screen, but each destination is opened
 * from the level-up popup's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class WindowBattleWin : BaseBattleWindow
    {
        private const float RollUpTime = 2f;
        private const float RewardItemInterval = 130f;
        private const int MaxVisibleDropCount = 5;

        /// <summary>
        /// The drop list's position at load time, put back on each showing.
        /// </summary>
        private Vector3 dropsPosCached;

        // 界面控件
        UIStarEvaluateItem starEvaluateItem;
        DropInfosDisplay dropInfosDisplay;
        UIExpItem expItem;
        UILabel moneyLbl;
        RaidConstent.BattleResultNeedData battleResultData;
        UIWidget rewardDragArea;//为了解决战斗结果面板上掉落物品太多时，碰撞区域问题，添加额外的区域接受拖拽

        int Money
        {
            set
            {
                TweenLabelIntValue.Begin(moneyLbl.gameObject, RollUpTime, 0, value);
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            // 掉落奖励
            dropInfosDisplay = new DropInfosDisplay(FindChild("Rewards"), true, true, RewardStyle.Normal, 108, true, false);
            dropsPosCached = dropInfosDisplay.ViewRoot.transform.localPosition;

            rewardDragArea = this.FindChildComponent<UIWidget>("RewardDragArea");
            
            expItem = new UIExpItem(this.FindChildComponent<Transform>("ExpItemParent"));

            // Found by path under the view root rather than by child name.
            moneyLbl = ViewRoot.transform.Find("MoneyGet/Value").GetComponent<UILabel>();

            starEvaluateItem = new UIStarEvaluateItem(FindChild("StarEvaluateItem"));
        }



        protected override void OnShow()
        {
            base.OnShow();
            PlayWinAni();
            dropInfosDisplay.ViewRoot.transform.localPosition = dropsPosCached;
            battleResultData = RaidModelLocator.Instance.BattleResultNeed;

            // Famous-hero raids and Normal or Elite raids get different star display settings;
            // other types keep whatever was last set.
            if (BattleResult.CurPveBattleType == RaidConstent.PveBattleType.FamousHero)
            {
                starEvaluateItem.SetShowVars(true, false, false);
            }
            else if (BattleResult.CurPveBattleType == RaidConstent.PveBattleType.Normal
                || BattleResult.CurPveBattleType == RaidConstent.PveBattleType.Elite)
            {
                starEvaluateItem.SetShowVars(true, true, true);
            }

            starEvaluateItem.SetData((byte)battleResultData.Star, BattleResult.CurPveBattleType);
            List<DropInfoData> dropInfos = battleResultData.DropInfoDatas;
            // Famous-hero results carry the soul currencies separately. Each nonzero amount is
            // appended as a currency drop, and the list is created if the result had none.
            if (BattleResult.CurPveBattleType == RaidConstent.PveBattleType.FamousHero)
            {
                //名将
                if (dropInfos == null)
                {
                    dropInfos = new List<DropInfoData>();
                }

                //将魂
                if (battleResultData.DropJianghun != 0)
                {
                    dropInfos.Add(new DropInfoData()
                    {
                        dropType = (int)RewardConstent.RewardType.Currency,
                        dropTemplateId = (int) RewardConstent.CurrencyRewardType.HeroSprit, 
                        dropCount = battleResultData.DropJianghun
                    });
                }

                //神魂
                if (battleResultData.DropShenhun != 0)
                {
                    dropInfos.Add(new DropInfoData()
                    {
                        dropType = (int)RewardConstent.RewardType.Currency, 
                        dropTemplateId = (int) RewardConstent.CurrencyRewardType.Shenghun,   
                        dropCount = battleResultData.DropShenhun
                    });
                }
            }
            // With no drops, the display keeps its previous data.
            if (dropInfos != null)
            {
                dropInfosDisplay.Data = dropInfos;
            }
            // Silver is recomputed from the current stage's first difficulty group and the old
            // level rather than taken from the result.
            RaidStageTemplate stageData = WindowMission.CurRaidStageTemplate;
            var diffGroup = stageData.DifficultyGroup[0];
            int sliverCount = RaidManager.Instance.GetSliverDropCount(stageData, diffGroup, battleResultData.OldLevel);
            Money = sliverCount;
            expItem.RefreshBar(battleResultData.ExpToAdd, RollUpTime, battleResultData.OldLevel, battleResultData.OldExp);
            
            ShowResultAni();
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(BattleResult.RaidTemplateId);
            if (raidTemplate != null)
            {
                //明将伏影
                if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.FamousHero || raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Epic)
                {
                    MainPlayer.WindowMainPlayerLevelUp.ShowLevelUp(true, () =>
                    {
                        RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.MingJiangRaid);
                    });
                    base.OnClose(sender, e);
                    return;
                }
            }

            // Read before ShowLevelUp, whose callback later reopens mission selection with this
            // data.
            object windowData = WindowManager.GetWindow(WindowType.WINDOW_SELECT_MISSION).Data;

            bool isFromMission = GuildModelLocator.Singleton.isFromMission;
            if (isFromMission == true)
            {
                MainPlayer.WindowMainPlayerLevelUp.ShowLevelUp(true, () =>
                {
                    WindowManager.ShowWindow(WindowType.WINDOW_FACTIONMISSION);
                });
                
                // The flag is cleared right away, before the popup callback runs.
                GuildModelLocator.Singleton.isFromMission = false;
                base.OnClose(sender, e);
                return;
            }


            // The base close hides the window immediately, while the destination window waits for
            // the popup callback.
            MainPlayer.WindowMainPlayerLevelUp.ShowLevelUp(true, () =>
            {
                WindowManager.ShowWindow(WindowType.WINDOW_SELECT_MISSION, windowData);
            });
            base.OnClose(sender, e);
        }
    }
}
