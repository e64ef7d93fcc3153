/*
 * Shows the detail window for one guild raid stage and starts a battle on it; MonsterItem renders
 * the rows listing that stage's monsters. OnData takes a FactionStageInfoData, looks up its stage
 * template, and fills in stage info, drops, per-kill and per-battle contribution, and a combined
 * health bar. Monster health comes from the shared guild model's current raid info, not from the
 * passed data. The challenge handler checks the remaining guild raid hits, then caches battle
 * values, publishes the stage template in a static field, sets the battle type, hides all windows
 * and requests the battle, in that order. MonsterItem shows each monster's health percentage and
 * dims rows for monsters at zero health.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Mission;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Monster;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Utils;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{ 
    public class WindowFactionMissionDetail : UIWindow
    {
        #region components

        private DropInfosDisplay dropInfos;
        /// <summary>
        /// The stage passed to the last OnData call; the challenge handler reads its StageId.
        /// </summary>
        private FactionStageInfoData raidStageInfoData;
        private RaidStageTemplate stageTemplate;      
        /// <summary>
        /// Static, so the stage being fought stays readable after every window has been hidden; set
        /// in OnChanllenge.
        /// </summary>
        public static RaidStageTemplate CurRaidStageTemplate;

        private SimpleButton chanllengeBtn;

        /// <summary>
        /// Refreshed from the player's properties on each challenge click.
        /// </summary>
        private int remainTimes;
        private Vector3 midPos;
        /// <summary>
        /// 怪物血量进度条
        /// </summary>
        private UISlider hpBar;
        private UIList monsterList;
        private UILabel hpLbl;
        private UILabel monsterNameLbl;
        private UILabel killCountLbl;
        private UILabel FightCountLbl;
        private UILabel killLabel;
        private UILabel fightLabel;
        private MissionBaseInfo missionBaseInfo;
        private SimpleButton fightBtn;
        private UILabel mayDrop;
        #endregion


        public WindowFactionMissionDetail()
        {
        }

        protected override void OnInitComponents()
        {
            killLabel = FindChildComponent<UILabel>("Label_KillTitle");
            killLabel.text = Lang.GetValue(MoudleName.factionraid,"kill");
            fightLabel = FindChildComponent<UILabel>("Label_FightTitle");
            fightLabel.text = Lang.GetValue(MoudleName.factionraid,"fight");
            fightBtn = FindChildComponent<SimpleButton>("ChanllengeBtn");
            fightBtn.Label = Lang.GetValue(MoudleName.factionraid, "ChanllengeBtn");
            mayDrop = FindChildComponent<UILabel>("Label_DropTitle");
            mayDrop.text = Lang.GetValue(MoudleName.factionraid, "mayDrop");
            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = false;

            missionBaseInfo = new MissionBaseInfo(FindChild("Infos"));

            base.OnInitComponents();
            SimpleButton formationBtn = FindChildComponent<SimpleButton>("FormationBtn");
            Assets.Scripts.Core.World.UI.UIView.AddMouseClickEvent(formationBtn.gameObject, OnSetFormation);
            // Looks up the same child as fightBtn; the label set here replaces the one set above,
            // and its clicks go to OnChanllenge.
            chanllengeBtn = FindChildComponent<SimpleButton>("ChanllengeBtn");
            chanllengeBtn.Label = Lang.GetValue(MoudleName.raid, "btnChallenge");
            UIView.AddMouseClickEvent(chanllengeBtn.gameObject, OnChanllenge);

            AddChildMouseClickEvent("Close", OnClose);
            dropInfos = new DropInfosDisplay(FindChild("Drops"),true, true, Assets.Scripts.Game.Moudles.Reward.RewardStyle.Normal);
            hpBar = FindChildComponent<UISlider>("HpBar");
            hpLbl = FindChildComponent<UILabel>("HpLbl");
            monsterNameLbl = FindChildComponent<UILabel>("MonsterName");
            monsterList = FindChildComponent<UIList>("MonsterList");
            // Rows of the monster list are rendered as MonsterItem.
            monsterList.Initialize<MonsterItem>(10);

            killCountLbl = FindChildComponent<UILabel>("KillCount");
            FightCountLbl = FindChildComponent<UILabel>("FightCount");
        }

        protected override void OnData()
        {
            base.OnData();
            FactionStageInfoData data = Data as FactionStageInfoData;

            // Data of any other type leaves the window showing the previous stage.
            if (data != null)
            {
                raidStageInfoData = data;

                stageTemplate = RaidManager.Instance.GetRaidStageTemplate(data.StageId);

                missionBaseInfo.Data = stageTemplate;

                RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(stageTemplate.RaidId);
                dropInfos.Data = stageTemplate.DisplayDrop;
                // Shows how much guild contribution a kill and a battle on this stage each add.
                killCountLbl.text = stageTemplate.KillAddGuildContribution.ToString();
                FightCountLbl.text = stageTemplate.BattleAddGuildContribution.ToString();
                FactionRaidInfo factionRaidInfo = GuildModelLocator.Singleton.factionRaidInfo;
                var currentStageMonsters = factionRaidInfo.currentStageMonsters;
                int currentHp = 0;
                int totalHp = 0;
                // Sums health over every monster of the current stage: monsters at 300/1000 and
                // 0/500 give 300 / 1500 = 0.2, shown as "20%".
                foreach (var monster in currentStageMonsters)
                {
                    currentHp += monster.currentHp;
                    totalHp += monster.totalHp;
                }
                hpBar.value =  currentHp/(float)totalHp;
                // Floors the percentage, so a value of 0.666 shows as "66%".
                hpLbl.text = Mathf.FloorToInt(hpBar.value*100) + "%";
                monsterNameLbl.text = stageTemplate.StageName;
                // The same monster list feeds the rows, so the bar and the rows agree.
                monsterList.SetDataProvider(currentStageMonsters);
                
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each time the window appears, shows the mission info under its own root's current
            // parent.
            missionBaseInfo.Show(missionBaseInfo.ViewRoot.transform.parent, null, null, null);
        }
        public override void Hide()
        {
            base.Hide();
            // The mission info is deactivated on every hide, not only when the window is closed
            // through OnClose.
            missionBaseInfo.IsActive = false;
        }
        private void OnChanllenge(object sender, EventArgs e)
        {
            // The remaining guild raid hit count comes from the player's role properties; zero or
            // less blocks the battle with a bubble.
            remainTimes = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_GUILD_RAID_HIT);
            if (remainTimes<=0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "challengeLimit"));
                return;
            }
            // Battle value caching starts before anything else is set up or requested.
            WindowMainPlayerLevelUp.StartCacheData();
            //开始战斗数值信息缓存
            CurRaidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(raidStageInfoData.StageId);
            // The battle type is derived from the stage's raid id and set before all windows hide
            // and the battle request goes out.
            BattleResult.SetBattleTypeViaRaidId(stageTemplate.RaidId, raidStageInfoData.StageId);
            WindowManager.HideAllWindow();
            BattleResult.RequestFactionBattle(raidStageInfoData.StageId);
            GuideManager.Singleton.CheckRaidTalkState(stageTemplate.Id);
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
            // Closing also clears the mission info, which a plain Hide does not.
            missionBaseInfo.Clear();
        }
        private void OnSetFormation(object sender, EventArgs e)
        {
            // Switches to the formation window by assigning the current window.
            WindowManager.CurrentWindow = Constant.WindowType.WINDOW_FORMATION;
        }
    }

    /// <summary>
    /// A monster list row showing one monster's head, star frame, health bar and percentage, plus a
    /// killed mark.
    /// </summary>
    class MonsterItem : ListItem
    {
        private UISlider normalProgressBar;
        private Image iconImage;
        private UISprite fUiSprite;
        private UILabel labelState;
        private UISprite killedSprite;
        private UIWidget uiWidget;
        public MonsterItem()
        {
            Load("Faction/UIMonsterItem");
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            normalProgressBar =FindChildComponent<UISlider>("NormalProgressBar");
            this.iconImage =FindChildComponent<Image>("Icon");
            this.fUiSprite =FindChildComponent<UISprite>("Frame");
            labelState = FindChildComponent<UILabel>("LabelState");
            killedSprite = FindChildComponent<UISprite>("Killed");
            // The row's root widget, used to dim the whole row.
            uiWidget = ViewRoot.GetComponent<UIWidget>();
        }

        protected override void OnData()
        {
            base.OnData();
            if (Data==null)
            {
                return;
            }
            MonsterMsgInfoData monsterMsg = Data as MonsterMsgInfoData;
            var monsterTemplate = MonsterManager.Singleton.GetMonsterTemplate(monsterMsg.templateId);
            // An unknown template is logged and leaves the row unchanged.
            if (monsterTemplate==null)
            {
                Logger.Log("not found:monsterTemplate");
                return;
            }
            this.iconImage.Source =ResourcePath.GetCharHead(monsterTemplate.Icon.ToString());
            // Health ratio; for example, 250 / 1000 = 0.25, shown below as "25%".
            normalProgressBar.value = (float)monsterMsg.currentHp / monsterMsg.totalHp;
            this.fUiSprite.spriteName = ColorType.GetFrameByStar(monsterTemplate.Star);
            labelState.text = Mathf.FloorToInt(normalProgressBar.value * 100) + "%";
            // At exactly zero health the killed mark shows and the row drops to half alpha; any
            // other health value shows the row fully opaque without the mark.
            killedSprite.gameObject.SetActive(monsterMsg.currentHp==0);
            uiWidget.alpha = (monsterMsg.currentHp==0)?0.5f: 1;
        }

    }
}
