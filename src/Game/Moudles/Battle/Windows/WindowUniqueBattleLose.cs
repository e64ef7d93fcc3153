/*
 * Lose screen for a unique battle. On show it explains the loss using the first pass condition of
 * the stage in BattleResult.RaidStageTemplateId, formatting that condition's LoseComment with its
 * parameter. Closing marks the unique battle as lost in RaidModelLocator and sets the current
 * window id before the base close.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template.Raid;
    using System;
    using UnityEngine;

    public class WindowUniqueBattleLose : BaseBattleWindow
    {
        private UILabel judgeLabel;

        public WindowUniqueBattleLose()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            // The flag is set only on close, not on show, so it turns true once this screen is
            // dismissed.
            RaidModelLocator.Instance.isUniqueBattleLose = true;
            
            WindowManager.CurrentWindow = 5801;            
            
            base.OnClose(sender, e);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.judgeLabel = base.FindChildComponent<UILabel>("JudgeLabel", null);
            UIPromoteMethodsItem item = new UIPromoteMethodsItem(base.FindChildComponent<Transform>("PromoteMethodsParent", null));
        }

        protected override void OnShow()
        {
            base.OnShow();
            string str = string.Empty;
            RaidStageTemplate raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(BattleResult.RaidStageTemplateId);
            // Each lookup is guarded: a missing stage, an empty condition list or a missing first
            // condition leaves the label empty.
            if (((raidStageTemplate != null) && (raidStageTemplate.ConditionAndParam != null)) && (raidStageTemplate.ConditionAndParam.Count > 0) && (raidStageTemplate.ConditionAndParam[0] != null))
            {
                PassConditionAndParam param = raidStageTemplate.ConditionAndParam[0];

                // The condition type selects a PassConditionTemplate. Its LoseComment is a format
                // string whose {0} is filled with param.Param, so a Param of 5 appears as 5 in the
                // text. If no template is found, the label stays empty.
                PassConditionTemplate passConditionTemplate = RaidManager.Instance.GetPassConditionTemplate(param.Type);
                if (passConditionTemplate != null)
                {
                    str = string.Format(passConditionTemplate.LoseComment, param.Param);
                }
            }
            this.judgeLabel.text = str;
        }
    }
}
