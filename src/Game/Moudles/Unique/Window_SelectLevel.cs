/*
 * Shows the detail panel for one stage and its three difficulty tiers, and starts the battle when
 * a tier is picked. Window_UniqueSelectLevel receives a RaidStageTemplate as its Data and fills
 * the title, pass condition, slogan, model and the player's power. It then hands the same template
 * to three LevelContent children with tier indexes 0, 1 and 2. Each LevelContent reads its tier's
 * rewards from the base raid template and its recommended power from the stage's difficulty group.
 * On click it hides both unique windows before requesting a PvE battle.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Unique
{
    public class Window_UniqueSelectLevel : UIWindow
    {
        /// <summary>
        /// A null Data makes OnData return early, leaving the previous contents on screen.
        /// </summary>
        private RaidStageTemplate stageTemplate;

        private UILabel monsterSlogan;
        private UILabel levelName;
        private UILabel chanllengeCountValue;
        private UILabel myPowerValueLabel;
        private LevelContent levelContent0;
        private LevelContent levelContent1;
        private LevelContent levelContent2;
        private TextureModel body;
        private UILabel TitlePassNeed;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ClearLabelContent();
            levelName = this.FindChildComponent<UILabel>("LevelName");
            monsterSlogan = this.FindChildComponent<UILabel>("MonsterSlogan");
            chanllengeCountValue = this.FindChildComponent<UILabel>("ChanllengeCountValue");
            myPowerValueLabel = this.FindChildComponent<UILabel>("Label_MyPowerValue");

            TitlePassNeed = this.FindChildComponent<UILabel>("TitlePassNeed");
            TitlePassNeed.text = Lang.GetValue(MoudleName.unique, "passNeed");

            // The model wrapper loads the stage's ModelId in OnData and is cleared in OnDestroy.
            body = new TextureModel(this.FindChildComponent<UITexture>("Body"));
            levelContent0 = new LevelContent(FindChild("Level1"));
            levelContent1 = new LevelContent(FindChild("Level2"));
            levelContent2 = new LevelContent(FindChild("Level3"));

            AddChildMouseClickEvent("Close", OnClickClose);
            AddChildMouseClickEvent("FormationBtn", OnFormation);
        }

        protected override void OnData()
        {
            base.OnData();
            stageTemplate = (RaidStageTemplate)Data;
            if (stageTemplate == null)
            {
                return;
            }
            // 加载模型
            body.Load(stageTemplate.ModelId);
            // 加载主标题
            levelName.text = string.Format(Lang.GetValue(MoudleName.unique, "passNumAndTitle"),
                stageTemplate.UniqueStageIndex,
                stageTemplate.StageName);
            // 加载副标题
            if (stageTemplate.ConditionAndParam != null && stageTemplate.ConditionAndParam.Count > 0)
            {
                // Only the first pass condition is shown; its template's Desc is a format string
                // filled with the condition's Param. If the template is missing, the label is set
                // to empty. With no conditions at all, the label keeps what it had.
                string conditionText = string.Empty;
                PassConditionAndParam param = stageTemplate.ConditionAndParam[0];
                if (param != null)
                {
                    PassConditionTemplate template = RaidManager.Instance.GetPassConditionTemplate(param.Type);
                    if (template != null)
                    {
                        conditionText = string.Format(template.Desc, param.Param);
                    }
                }
                chanllengeCountValue.text = conditionText;
            }

            monsterSlogan.text = (!string.IsNullOrEmpty(stageTemplate.Cry))
                ? stageTemplate.Cry
                : string.Empty;

            // Current character power, formatted by DataTypeHelper, shown for comparison with each
            // tier's recommended power.
            myPowerValueLabel.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_POWER));
            // Tier indexes 0 to 2 line up with the Level1 to Level3 children and select entries in
            // both the reward list and DifficultyGroup.
            levelContent0.SetData(stageTemplate, 0);
            levelContent1.SetData(stageTemplate, 1);
            levelContent2.SetData(stageTemplate, 2);
        }

        private void OnClickClose(object sender, EventArgs e)
        {
            this.Hide();
            // Tells listeners a sub-panel closed, passing 3 as the notification payload.
            NotificationManager.Instance.Notify(NotificationType.SUBPANEL_CLOSE, 3);
        }

        private void OnFormation(object sender, EventArgs e)
        {
            // Setting CurrentWindow opens the formation screen.
            WindowManager.CurrentWindow = WindowType.WINDOW_SETFORMATION;
        }

        protected override void OnShow()
        {
            base.OnShow();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            body.Clear();
        }
    }

    /// <summary>
    /// One difficulty tier row, built over an existing child object by the parent window.
    /// </summary>
    class LevelContent : UIWindow
    {
        private UILabel starCount;
        private UILabel silverCount;
        private UILabel poweCount;
        private UILabel fighterCount;
        private RaidStageTemplate stageTemplate;
        /// <summary>
        /// Tier index 0 to 2; it is sent to the server one-based.
        /// </summary>
        private short index;
        private UILabel PassCanGetTitle;
        private UILabel PowerTitle;

        private Widget.SimpleButton changeButton;

        public LevelContent(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            starCount = this.FindChildComponent<UILabel>("StarCount");
            silverCount = this.FindChildComponent<UILabel>("SilverCount");
            poweCount = this.FindChildComponent<UILabel>("PoweCount");
            fighterCount = this.FindChildComponent<UILabel>("FighterCount");

            PassCanGetTitle = this.FindChildComponent<UILabel>("PassCanGetTitle");
            PassCanGetTitle.text = Lang.GetValue(MoudleName.unique, "canGet");

            PowerTitle = this.FindChildComponent<UILabel>("PowerTitle");
            PowerTitle.text = Lang.GetValue(MoudleName.unique, "recommendPower");

            changeButton = this.FindChildComponent<Widget.SimpleButton>("ChanllengeBtn");
            changeButton.Label = Lang.GetValue(MoudleName.unique, "btnChallenge");

            // Both the row itself and its challenge button start the battle.
            AddMouseClickEvent(ViewRoot, OnClick);
            AddChildMouseClickEvent("ChanllengeBtn", OnClick);
        }

        /// <summary>
        /// Reads the tier's rewards by position from the shared base raid template, so that list
        /// must hold at least index+1 entries. The same index picks the recommended power from the
        /// stage's DifficultyGroup. A null reward entry leaves all four labels with their earlier
        /// values.
        /// </summary>
        public void SetData(RaidStageTemplate stageTemplate, short index)
        {
            this.stageTemplate = stageTemplate;
            this.index = index;
            List<UniqueBaseReward> rewardCfgs = RaidManager.Instance.GetBaseRaidTemplate().UniqueBaseRewardCfgs;
            UniqueBaseReward reward = rewardCfgs[index];
            if (reward != null)
            {
                starCount.text = reward.Star.ToString();
                silverCount.text = reward.Sliver.ToString();
                poweCount.text = reward.Prestige.ToString();
                fighterCount.text = stageTemplate.DifficultyGroup[index].RecomPower.ToString();
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (stageTemplate == null)
            {
                return;
            }

            // Both unique windows close before the battle request goes out. SetFaceData sets the
            // result face to UNIQUE_BATTLE, and the battle type is then derived from the stage's
            // RaidId and Id.
            WindowManager.HideWindow(WindowType.WINDOW_UNIQUE);
            WindowManager.HideWindow(WindowType.WINDOW_UNIQUESELECTLEVEL);
            BattleResult.SetFaceData(BattleResult.FACESTATUS.UNIQUE_BATTLE, null);

            BattleResult.SetBattleTypeViaRaidId(stageTemplate.RaidId, stageTemplate.Id);

            // Difficulty is one-based in the request: tier index 0 is sent as 1 and index 2 as 3.
            BattleResult.RequestPveBattle(stageTemplate.Id, index + 1);
        }
    }
}
