/*
 * Shows the detail panel of an epic raid from FamousMissonData: title, description, icon texture
 * and the drop list of the raid's first stage. The challenge and formation buttons appear only
 * while the raid's EpicState is Open; otherwise a passed marker shows. Challenging caches player
 * data, records the stage and battle type, hides the map, mission and this window, and then
 * requests the PVE battle. Closing clears the drop list and reopens the normal-raid map.
 */
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using System;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Mission
{
    /// <summary>
    /// 大副本详细
    /// </summary>
    public class WindowEpicMission : UIWindow
    {
        FamousMissonData famousMissonData;
        RaidStageTemplate stageTemplate;
        SimpleButton chanllengeBtn;
        SimpleButton formationBtn;
        GameObject passedObj;
        DropInfosDisplay dropInfos;
        UIGrid dropGrid;
        UILabel descLbl;
        UILabel titleLbl;
        Widget.Image textureImage;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            chanllengeBtn = FindChildComponent<SimpleButton>("ChanllengeBtn");
            chanllengeBtn.Label = Lang.GetValue(MoudleName.chatWindow, "challenge");
            formationBtn = FindChildComponent<SimpleButton>("FormationBtn");
            formationBtn.Label = Lang.GetValue(MoudleName.raid, "btnFormation");
            descLbl = FindChildComponent<UILabel>("DescContent");
            titleLbl = FindChildComponent<UILabel>("Title");
            passedObj = FindChild("Passed");
            textureImage = FindChildComponent<Widget.Image>("Texture");

            AddChildMouseClickEvent("FormationBtn", OnFormation);
            AddChildMouseClickEvent("Close", OnClose);
            UIView.AddMouseClickEvent(chanllengeBtn.gameObject, OnChanllenge);
            // DropInfosDisplay fills the same Grid whose UIGrid is repositioned after data is set.
            dropInfos = new DropInfosDisplay(FindChild("Grid"), true, true, RewardStyle.Normal, 108, true, true);
            dropGrid = FindChildComponent<UIGrid>("Grid");
        }

        private void OnChanllenge(object sender, System.EventArgs e)
        {

            // All setup (cached player data, current stage, battle type and hidden windows)
            // happens before RequestPveBattle, which comes last.
            WindowMainPlayerLevelUp.StartCacheData();
            WindowMission.CurRaidStageTemplate = stageTemplate;
            BattleResult.SetBattleTypeViaRaidId(this.stageTemplate.RaidId, this.stageTemplate.Id);
            WindowManager.HideWindow(WindowType.WINDOW_SELECTMAP, false, false);
            WindowManager.HideWindow(WindowType.WINDOW_MISSION, false, false);
            WindowManager.HideWindow(WindowType.WINDOWE_PIC_MISSION, false, false);
            BattleResult.RequestPveBattle(stageTemplate.Id, 1);
        }

        protected override void OnData()
        {
            base.OnData();
            famousMissonData = Data as FamousMissonData;
            if (famousMissonData != null)
            {
                // Any EpicState other than Open hides both buttons and shows the Passed marker.
                bool canPlay = famousMissonData.EpicState == RaidConstent.EpicState.Open;
                chanllengeBtn.gameObject.SetActive(canPlay);
                formationBtn.gameObject.SetActive(canPlay);
                passedObj.SetActive(canPlay == false);
                // Only the first stage returned for the raid is used; an empty stage list throws
                // here.
                stageTemplate = RaidManager.Instance.GetStagesByRaidId(famousMissonData.MapData.Raid.Id)[0];
                
                dropInfos.Data = stageTemplate.DisplayDrop;
                titleLbl.text = famousMissonData.MapData.Raid.RaidName;

                descLbl.text = famousMissonData.MapData.Raid.RaidDesc;

                int iconID = famousMissonData.MapData.Raid.Icon;


                textureImage.Source = ResourcePath.GetEpic(iconID.ToString());
            }
            // The grid reposition runs 0.1 seconds later, after the drop items have been assigned,
            // and it is scheduled even when Data is not FamousMissonData.
            GameUtils.DelayExcute(0.1f, () => { dropGrid.repositionNow = true; });
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            // The drops are cleared on close, so the next raid's list starts empty.
            dropInfos.Clear();
            WindowManager.ShowWindow(WindowType.WINDOW_SELECTMAP, RaidConstent.SelMapType.NormalRaid);
        }

        private void OnFormation(object sender, EventArgs e)
        {
            WindowManager.CurrentWindow = WindowType.WINDOW_SETFORMATION;
        }

    }
}
