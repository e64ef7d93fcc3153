/*
 * Shows a famous-hero stage before battle from FamousStageInfoData. It looks up the stage
 * template, hands it to an embedded MissionBaseInfo panel, and fills FirstFinishGiveYuanbao and
 * the hero soul and hunyu drop ranges. OnChanllenge runs a chain of checks and stops at the first
 * failure; if all pass, it hides the windows and requests the PVE battle. The embedded panel is
 * shown with this window and deactivated whenever it hides, and closing also clears its model.
 */
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
    /// <summary>
    /// 名将传任务
    /// </summary>
    public class WindowFamousHeroMission : UIWindow
    {
        MissionBaseInfo missionBaseInfo;

        RaidStageTemplate stageTemplate;
        FamousStageInfoData famousStageInfoData;

        UILabel firstPassGetLbl;
        UILabel heroSoulLbl;
        UILabel mindSoulLbl;

        GameObject uiMindSoul;
        GameObject uiHeroSoul;

        protected override void OnInitComponents()
        {
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;
            base.OnInitComponents();
            SimpleButton btn = FindChildComponent<SimpleButton>("ChanllengeBtn");
            btn.Label = Lang.GetValue(MoudleName.raid, "btnChallenge");
            AddChildMouseClickEvent("FormationBtn", OnSetFormation);
            UIView.AddMouseClickEvent(btn.gameObject, OnChanllenge);
            AddChildMouseClickEvent("Close", OnClose);
            missionBaseInfo = new MissionBaseInfo(FindChild("Infos"));
            firstPassGetLbl = FindChildComponent<UILabel>("FirstPassValue");
            heroSoulLbl = FindChildComponent<UILabel>("HeroSoulRange");
            mindSoulLbl = FindChildComponent<UILabel>("MindSoulRange");
            uiMindSoul = FindChild("UIMindSoul");
            uiHeroSoul = FindChild("UIHeroSoul");
            // The challenge button is also registered with UIModelLocator under
            // "btn_famouschallage", using the same OnChanllenge handler.
            UIModelLocator.Singleton.AddUI("btn_famouschallage", new UIPointObject(btn.gameObject, OnChanllenge, 0.35f, false));
        }

        override protected void OnShow()
        {
            base.OnShow();
            // The info panel is shown under its root's existing parent, so it stays where the
            // prefab placed it.
            missionBaseInfo.Show(missionBaseInfo.ViewRoot.transform.parent);
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
            missionBaseInfo.Clear();
        }

        public override void Hide()
        {
            base.Hide();
            // Every hide path, including the failed checks in OnChanllenge, deactivates the info
            // panel as well.
            missionBaseInfo.IsActive = false;
        }

        private void OnChanllenge(object sender, System.EventArgs e)
        {
            // The checks run in this order: enough energy (else the energy purchase window for
            // item 1 opens), remaining famous-hero attempts above 0, this stage not finished
            // before, and for raid type 4 the stage not yet cleared. The last two checks also hide
            // the window.
            int curEnergy = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_ENERGY);
            if (curEnergy < stageTemplate.CostEnergy) 
            {
                WindowSimpleShop.OpenWindowBuyItem(1);
                return;
            }
            if (RaidModelLocator.Instance.MingJiangRestTimes <= 0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.raid, "famousTip1"));
                return;
            }
            if (RaidModelLocator.Instance.GetFinishedTimes(stageTemplate.Id) > 0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.raid, "famousTip2"));
                Hide();
                return;
            }
            // The stage is looked up again by id; when the lookup returns null, the raid type
            // check is skipped.
            RaidStageTemplate curStage = RaidManager.Instance.GetRaidStageTemplate(stageTemplate.Id);
            if (curStage != null)
            {
                RaidTemplate curRaid = RaidManager.Instance.GetRaidTemplate(curStage.RaidId);
                if (curRaid.RaidType == 4)
                {
                    bool passed = RaidManager.Instance.IsStageClear(curStage);
                    if (passed)
                    {
                        BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.raid, "famousTip3"));
                        Hide();
                        return;
                    }
                }
            }
            // The current stage comes from the template, while the battle type and the request use
            // famousStageInfoData.StageId. OnData loads the template from that same id, so both
            // refer to one stage.
            WindowMission.CurRaidStageTemplate = stageTemplate;
            WindowManager.HideWindow(Constant.WindowType.WINDOW_FAMOUS_HERO_MISSION);
            WindowManager.HideWindow(Constant.WindowType.WINDOW_SELECT_MISSION);
            BattleResult.SetBattleTypeViaRaidId(this.stageTemplate.RaidId, famousStageInfoData.StageId);
            // StartCacheData runs before the battle request, and the raid talk check follows the
            // request.
            WindowMainPlayerLevelUp.StartCacheData();

            BattleResult.RequestPveBattle(famousStageInfoData.StageId, 1);
            GuideManager.Singleton.CheckRaidTalkState(stageTemplate.Id);
        }

        private void OnSetFormation(object sender, System.EventArgs e)
        {
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_SETFORMATION;
        }

        protected override void OnData()
        {
            base.OnData();
            // OnData does nothing unless Data is FamousStageInfoData; assigning
            // missionBaseInfo.Data hands the template on to the info panel.
            FamousStageInfoData fold = Data as FamousStageInfoData;
            if (fold != null)
            {
                famousStageInfoData = fold;

                stageTemplate = RaidManager.Instance.GetRaidStageTemplate(famousStageInfoData.StageId);
                missionBaseInfo.Data = stageTemplate;
                firstPassGetLbl.text = stageTemplate.FirstFinishGiveYuanbao.ToString();

                if (string.IsNullOrEmpty(stageTemplate.DropSpirit))
                {
                    uiHeroSoul.SetActive(false);
                }
                else
                {
                    uiHeroSoul.SetActive(true);
                    // Drop ranges are stored comma-separated and shown with dashes; for example,
                    // "2,5" becomes "2-5". An empty value hides that row.
                    heroSoulLbl.text = stageTemplate.DropSpirit.Replace(',', '-');
                }

                if (string.IsNullOrEmpty(stageTemplate.DropHunyu))
                {
                    uiMindSoul.SetActive(false);
                }
                else
                {
                    uiMindSoul.SetActive(true);
                    mindSoulLbl.text = stageTemplate.DropHunyu.Replace(',', '-');
                }
            }
        }
    }
}
