/*
 * Sends the player to the screen that a production way, function id or window id points at, after
 * checking that the target is open. IsOpenFunc and Jump(ProductWay) both branch on OpenType: 1 is
 * a function gate plus a window id, 2 is a raid stage, and 3 is a consume activity id plus a
 * window id. Types 1 and 3 end in the private Jump(windowId, windowParam). Its switch either hides
 * all windows and opens a screen, enters a mission scene through RaidManager, or toggles a view.
 * Besides the lazily created singleton, the only state kept is isJumpPartner, which the
 * formation-partner case sets before showing the formation window.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.Template.itemconf;

namespace Assets.Scripts.Game.Manager
{
    public class JumpUIManager
    {

        /// <summary>
        /// Only the WINDOW_FORMATION_PARTNER case sets this, to true, and nothing in this class
        /// sets it back to false. A fresh instance made after Reset starts with false.
        /// </summary>
        public bool isJumpPartner = false;
        static JumpUIManager m_Instance = null;
        /// <summary>
        /// Created on first access and kept until Reset.
        /// </summary>
        public static JumpUIManager Singleton
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new JumpUIManager();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Drops the shared instance, so the next Singleton access builds a new one with
        /// isJumpPartner false. References already held keep the old object.
        /// </summary>
        public void Reset()
        {
            m_Instance = null;
        }

        /// <summary>
        /// Returns whether a production way can be used now. OpenType 1 with FuncId 0 is always
        /// open; with any other FuncId the function must be open and not closed by service.
        /// OpenType 2 is open once its raid stage exists and is cleared. OpenType 3 asks whether
        /// the consume activity with that FuncId is open. Any other OpenType gives false.
        /// </summary>
        public bool IsOpenFunc(ProductWay productWay)
        {
            bool bOpen = false;
            if (productWay.OpenType == 1)
            {
                if (productWay.FuncId == 0)
                {
                    bOpen = true;
                }
                else
                {
                    bOpen = FuncOpenManager.Instance.IsFuncOpen(productWay.FuncId) && !FuncOpenManager.Instance.IsCloseFuncByService(productWay.FuncId);
                }
            }
            else if (productWay.OpenType == 2)
            {
                RaidStageTemplate stage = RaidManager.Instance.GetRaidStageTemplate(productWay.RaidStageId);
                bOpen = stage != null && RaidManager.Instance.IsStageClear(stage);
            }
            else if (productWay.OpenType == 3)
            {
                bOpen = ActivitysManager.Singleton.IsConsumeActivityOpen(productWay.FuncId);
            }

            return bOpen;
        }
        /// <summary>
        /// Type 1 goes through the function gate of Jump(funcId, windowId, -1). Type 3 goes
        /// straight to the window with no function check, because its openness is tested only in
        /// IsOpenFunc. Other types do nothing.
        /// </summary>
        public void Jump(ProductWay productWay)
        {
            if (productWay.OpenType == 1)
            {
                Jump(productWay.FuncId, productWay.JumpUI, -1);
            }
            else if (productWay.OpenType == 2)
            {
                // Type 2 clears every window before the mission selection window opens for the
                // stage's raid.
                WindowManager.ClearAllWindow();
                RaidStageTemplate stage = RaidManager.Instance.GetRaidStageTemplate(productWay.RaidStageId);
                if (stage != null)
                {
                    var raidTemplate = RaidManager.Instance.GetRaidTemplate(stage.RaidId);
                    var raidInfoData = RaidManager.Instance.GetRaidInfoData(stage.RaidId);
                    // Normal and elite raids pass the raid info data to the mission window, while
                    // famous-hero raids pass the raid template. Other raid types open no window
                    // but still run the pointer step below.
                    if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Normal || raidTemplate.RaidType == (int)RaidConstent.PveBattleType.Elite)
                    {
                        WindowManager.ShowWindow(WindowType.WINDOW_SELECT_MISSION, raidInfoData);
                    }
                    else if (raidTemplate.RaidType == (int)RaidConstent.PveBattleType.FamousHero)
                    {
                        WindowManager.ShowWindow(WindowType.WINDOW_SELECT_MISSION, raidTemplate);
                    }
                    //定位调用
                    int index = 0;
                    // Finds the target stage's position in the raid's stage list. Example: stages
                    // 101, 102, 103 and target 102 give index 1, so the button name is
                    // btn_missionitem1. If the stage is absent, index ends equal to the list
                    // count.
                    foreach (RaidStageInfoData item in raidInfoData.stageInfo)
                    {
                        if (item.stageTempId == stage.Id)
                        {
                            break;
                        }
                        index++;
                    }
                    // Builds a guide pointer step aimed at the mission item button for that index
                    // and executes it at once.
                    PointStep step = new PointStep("btn_missionitem" + index, 0, string.Empty, false, false, null);
                    step.Execute();
                }

            }
            else if (productWay.OpenType == 3)
            {
                Jump(productWay.JumpUI, -1);
            }
        }
        /// <summary>
        /// A funcId of 0 or less skips the gate. Otherwise the jump is dropped without notice
        /// unless CheckFun passes and the service has not closed the function. This gate uses
        /// CheckFun, while IsOpenFunc uses IsFuncOpen.
        /// </summary>
        public void Jump(int funcId, int windowId, int windowParam = -1)
        {
            if (funcId > 0)
            {
                bool open = FuncOpenManager.Instance.CheckFun(funcId) && !FuncOpenManager.Instance.IsCloseFuncByService(funcId);
                if (!open)
                {
                    return;
                }
            }

            Jump(windowId, windowParam);
        }
        /// <summary>
        /// Maps a window id to the action that opens it. Most cases hide all windows first; the
        /// equipment-sale, intensify, star-preview and select-hero cases do not. windowParam is
        /// read only by WINDOW_MAINRAID and WINDOW_EQUIPMENT_INTENSIFY.
        /// </summary>
        void Jump(int windowId, int windowParam = -1)
        {
            switch (windowId)
            {
                // Both friend window ids open through a notification rather than a direct
                // ShowWindow call.
                case WindowType.WINDOW_FRIEND:
                case WindowType.WINDOW_RECOMMEND_FRIEND:
                    {
                        WindowManager.HideAllWindow(false, false);
                        NotificationManager.Instance.Notify(NotificationType.OPEN_FRIEND_WINDOW);
                    }
                    break;
                case WindowType.WINDOW_FORMATION:
                    {
                        WindowManager.HideAllWindow(false, false);
                        WindowManager.ShowWindow(WindowType.WINDOW_FORMATION, true);
                    }
                    break;
                // Partner formation shares the formation window. The flag is set before
                // ShowWindow, so it is already true when the window opens.
                case WindowType.WINDOW_FORMATION_PARTNER:
                    {
                        WindowManager.HideAllWindow(false, false);
                        JumpUIManager.Singleton.isJumpPartner = true;
                        WindowManager.ShowWindow(WindowType.WINDOW_FORMATION, true);
                    }
                    break;
                case WindowType.WINDOW_EQUIPMENT_SALE:
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_EQUIPMENT_SALE, 1);
                    }
                    break;
                // windowParam picks the mission map: 0 normal, 1 MingJiang, 2 activity, 3 elite.
                // Any other value, including the default -1, falls back to normal.
                case WindowType.WINDOW_MAINRAID://主线
                    {
                        WindowManager.HideAllWindow(false, false);
                        if (windowParam == 0)
                        {
                            RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.NormalRaid);
                        }
                        else if (windowParam == 1)
                        {
                            RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.MingJiangRaid);
                        }
                        else if (windowParam == 2)
                        {
                            RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.ActivityRaid);
                        }
                        else if (windowParam == 3)
                        {
                            RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.EliteRaid);
                        }
                        else
                        {
                            RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.NormalRaid);
                        }

                    }
                    break;
                // Always enters the normal mission map, whatever windowParam is.
                case WindowType.WINDOW_MISSION://卡路里
                    {
                        WindowManager.HideAllWindow(false, false);
                        RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.NormalRaid);
                    }
                    break;
                // Challenge and MingJiang window ids both enter the MingJiang mission map.
                case WindowType.WINDOW_CHALLENGE://存在上层明降挑战和挑战
                case WindowType.WINDOW_MINGJIANGRAID:
                    {
                        WindowManager.HideAllWindow(false, false);
                        RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.MingJiangRaid);
                    }
                    break;
                // Both ids enter the activity mission map. Jump(ProductWay) opens
                // WINDOW_SELECT_MISSION directly, so this case applies only when that id arrives
                // here as a plain window id.
                case WindowType.WINDOW_SELECT_MISSION://副本活动存在2个界面
                case WindowType.WINDOW_ACTIVITYRAID:
                    {
                        WindowManager.HideAllWindow(false, false);
                        RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.ActivityRaid);
                    }
                    break;
                case WindowType.WINDOW_ELITERAID:
                    {
                        WindowManager.HideAllWindow(false, false);
                        RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.EliteRaid);
                    }
                    break;
                case WindowType.WINDOW_FAMOUS:
                    {
                        WindowManager.HideAllWindow(false, false);
                        WindowManager.ShowWindow(WindowType.WINDOW_FAMOUS, true);
                    }
                    break;
                case WindowType.WINDOW_REFINE:
                    {
                        WindowManager.HideAllWindow(false, false);
                        RefineManager.Singleton.OpenRefine();
                    }
                    break;
                // The equipment targets are reached by assigning CurrentWindow rather than by
                // calling ShowWindow.
                case WindowType.WINDOW_EQUIPMENT:
                    {
                        WindowManager.HideAllWindow(false, false);
                        // A NEW_ART_MODULE property of 1 routes to the faction scene window instead of the
                        // strengthen-to-refine window.
                        var oldArtProVal = PlayerModelLocator.Singleton.GetProperty((int)PropertyTypeData.NEW_ART_MODULE);
                        if (oldArtProVal == 1)
                        {
                            WindowManager.CurrentWindow = WindowType.WINDOW_FACTIONSCENE;
                        }
                        else
                        {
                            WindowManager.CurrentWindow = WindowType.WINDOW_EQUIPMENT;
                        }
                    }
                    break;
                // When NEW_ART_MODULE is 1, both ids open the equipment detail window, with tab 0
                // for detail and tab 2 for strengthen master. Otherwise both fall back to the
                // equipment window.
                case WindowType.WINDOW_EQUIPMENT_DETAIL:
                case WindowType.WINDOW_STRENGTHEN_MASTER:
                    {
                        WindowManager.HideAllWindow(false, false);
                        var oldArtProVal = PlayerModelLocator.Singleton.GetProperty((int)PropertyTypeData.NEW_ART_MODULE);
                        if (oldArtProVal == 1)
                        {
                            int tab = 0;
                            if (windowId == WindowType.WINDOW_STRENGTHEN_MASTER)
                            {
                                tab = 2;
                            }
                            WindowManager.ShowWindow(WindowType.WINDOW_EQUIPMENT_DETAIL, tab);
                        }
                        else
                        {
                            WindowManager.CurrentWindow = WindowType.WINDOW_EQUIPMENT;
                        }
                    }
                    break;
                // windowParam is passed through unchanged, so -1 reaches the view when the caller
                // gives none.
                case WindowType.WINDOW_EQUIPMENT_INTENSIFY:
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_EQUIPMENT_INTENSIFY, windowParam);
                    }
                    break;
                case WindowType.WINDOW_EQUIP_STAR_PREVIEW:
                    {
                        WindowManager.ToggleView(WindowType.WINDOW_EQUIP_STAR_PREVIEW, null);
                    }
                    break;
                case WindowType.WINDOW_SELECT_HERO:
                    {
                        // Opens the plunder window with argument 2.
                        WindowManager.ShowWindow(WindowType.WINDOW_PLUNDER, 2);
                    }
                    break;
                default:
                    WindowManager.HideAllWindow(false, false);
                    WindowManager.CurrentWindow = windowId;
                    break;
            }
        }
    }
}
