/*
 * Win screen for a unique battle. On show it builds a judge text from the stage's first pass
 * condition and looks up the stars earned for this stage in RaidHandler.UniqueInfo. It then fills
 * the silver and prestige counts and their crit notes from RaidHandler.RewardResult and starts the
 * result animation. Any label whose source data is missing is set to empty. Closing runs the base
 * close first and then sets the current window id.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.Handler;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template.Raid;
    using System;
    using UnityEngine;

    public class WindowUniqueBattleWin : BaseBattleWindow
    {
        private UILabel judgeLabel;
        private UILabel silverCount;
        private UILabel poweCount;
        private UILabel baoTitle1;
        private UILabel baoTitle2;
        private BattleResultStarsItem battleResultStarsItem;
        private UISprite resDoubleLabel;

        public WindowUniqueBattleWin()
        {
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            base.OnClose(sender, e);
            WindowManager.CurrentWindow = 5801;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.judgeLabel = base.FindChildComponent<UILabel>("JudgeLabel", null);
            this.silverCount = base.FindChildComponent<UILabel>("SilverCount", null);
            this.poweCount = base.FindChildComponent<UILabel>("PoweCount", null);
            this.baoTitle1 = base.FindChildComponent<UILabel>("BaoTitle1", null);
            this.baoTitle2 = base.FindChildComponent<UILabel>("BaoTitle2", null);
            this.battleResultStarsItem = new BattleResultStarsItem(base.ViewRoot.transform.Find("Stars"));
            this.resDoubleLabel = base.FindChildComponent<UISprite>("Label_ResDouble", null);
        }

        protected override void OnShow()
        {
            base.OnShow();
            this.PlayWinAni();
            string str = string.Empty;
            RaidStageTemplate raidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(BattleResult.RaidStageTemplateId);
            if (((raidStageTemplate != null) && (raidStageTemplate.ConditionAndParam != null)) && (raidStageTemplate.ConditionAndParam.Count > 0) && (raidStageTemplate.ConditionAndParam[0] != null))
            {
                PassConditionAndParam param = raidStageTemplate.ConditionAndParam[0];

                PassConditionTemplate passConditionTemplate = RaidManager.Instance.GetPassConditionTemplate(param.Type);
                if (passConditionTemplate != null)
                {
                    // Even on this win screen the text follows RaidHandler.UniqueBattleWin: true
                    // picks WinComment and false picks LoseComment, each formatted with the
                    // condition's Param.
                    bool winResult = RaidHandler.UniqueBattleWin;
                    str = string.Format(winResult ? passConditionTemplate.WinComment : passConditionTemplate.LoseComment, param.Param);
                }
            }
            this.judgeLabel.text = str;
            // Stays 0 when the stage or the unique info is missing, or when no entry matches this
            // stage id; the first matching entry is used.
            int star = 0;
            if ((raidStageTemplate != null) && (RaidHandler.UniqueInfo != null))
            {
                for (int i = 0; i < RaidHandler.UniqueInfo.curLevelGetStars.Count; i++)
                {
                    if (RaidHandler.UniqueInfo.curLevelGetStars[i].stageId == raidStageTemplate.Id)
                    {
                        star = RaidHandler.UniqueInfo.curLevelGetStars[i].star;
                        break;
                    }
                }
            }
            // The star count is narrowed to a byte for the stars item.
            this.battleResultStarsItem.StarCount = (byte) star;
            // Used only when exactly one result exists; with no results or several, all four
            // labels below are cleared.
            RewardResultData data = ((RaidHandler.RewardResult != null) && (RaidHandler.RewardResult.Count == 1)) ? RaidHandler.RewardResult[0] : null;
            if (data != null)
            {
                this.silverCount.text = data.sliver.ToString();
                if (RaidModelLocator.Instance.isResDouble)
                {
                    // With doubled resources, prestige is shown as half times two, so 400 appears
                    // as "200 x 2"; silver is shown unchanged either way.
                    this.poweCount.text = string.Format("{0} x {1}", data.prestige / 2, 2);
                }
                else
                {
                    this.poweCount.text = data.prestige.ToString();
                }

                // Each crit type is looked up separately. A found crit shows its Desc in brackets,
                // or nothing if Desc is empty, and sets the label colour. If no crit template is
                // found, the text is emptied but the label keeps its previous colour.
                UniqueRewardCritTemplate uniqueRewardCrit = RaidManager.Instance.GetUniqueRewardCrit(data.sliverCritType);
                if (uniqueRewardCrit != null)
                {
                    this.baoTitle1.text = !string.IsNullOrEmpty(uniqueRewardCrit.Desc) ? ("(" + uniqueRewardCrit.Desc + ")") : string.Empty;
                    this.baoTitle1.color = this.GetColor(uniqueRewardCrit);
                }
                else
                {
                    this.baoTitle1.text = string.Empty;
                }

                UniqueRewardCritTemplate prestigeCrit = RaidManager.Instance.GetUniqueRewardCrit(data.prestigeCritType);
                if (prestigeCrit != null)
                {
                    this.baoTitle2.text = !string.IsNullOrEmpty(prestigeCrit.Desc) ? ("(" + prestigeCrit.Desc + ")") : string.Empty;
                    this.baoTitle2.color = this.GetColor(prestigeCrit);
                }
                else
                {
                    this.baoTitle2.text = string.Empty;
                }
            }
            else
            {
                this.silverCount.text = string.Empty;
                this.poweCount.text = string.Empty;
                this.baoTitle1.text = string.Empty;
                this.baoTitle2.text = string.Empty;
            }
            this.resDoubleLabel.gameObject.SetActive(RaidModelLocator.Instance.isResDouble);

            // Runs only after every label and the star count have been set.
            this.ShowResultAni();
        }

        /// <summary>
        /// Crit ids 2 and 3 share one colour and id 4 has another; every other id is white.
        /// </summary>
        private Color GetColor(UniqueRewardCritTemplate rewardTemplate)
        {
            if ((rewardTemplate.Id == 2) || (rewardTemplate.Id == 3))
            {
                return new Color(0.9137255f, 0.4901961f, 0.9294118f);
            }
            if (rewardTemplate.Id == 4)
            {
                return new Color(1f, 0.6705883f, 0.2313726f);
            }
            return Color.white;
        }
    }
}
