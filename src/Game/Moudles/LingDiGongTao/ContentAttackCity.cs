/*
 * City attack panel. SetData resolves the city's raid stage and shows its recommended power, its
 * stage-box rewards and a rendered model of the stage's hero with its cry and star-coloured name.
 * The challenge button closes the city info window and starts a PVE battle on that stage. SetData
 * must run before a challenge click, since OnChallenge reads the stage it stores.
 */
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Lingdi;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class ContentAttackCity : UIWindow
    {
        private UILabel recommendLabel;
        private SimpleButton challengeBtn;
        private DropInfosDisplay rewarDisplay;
        private RaidStageTemplate stageTemplate;
        private UITexture bodyTexture;
        private UIRenderModel modelChar;
        private UILabel modelTipLabel;
        private UIPlus modelNameLabel;

        public ContentAttackCity()
        {
            Load("LingDiGongTao/Content_AttackCity");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            recommendLabel = this.FindChildComponent<UILabel>("Label_Recommend");
            challengeBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Challenge");
            rewarDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"), true, true, RewardStyle.Normal, 88);
            modelTipLabel = this.FindChildComponent<UILabel>("Label_ModelTip");
            modelNameLabel = this.FindChildComponent<UIPlus>("Label_ModelName");

            bodyTexture = this.FindChildComponent<UITexture>("Body");

            challengeBtn.Label = Lang.GetValue(MoudleName.lingdi, "lingdiChallenge");
            AddMouseClickEvent(challengeBtn.gameObject, OnChallenge);
        }

        internal void SetData(LingdiTemplate lingdiTemplate)
        {
            stageTemplate = RaidManager.Instance.GetRaidStageTemplate(lingdiTemplate.StageId);

            // Recommended power comes from the first difficulty group only.
            recommendLabel.text = stageTemplate.DifficultyGroup[0].RecomPower.formatRound();

            var rewardTemplat = RewardManager.Instance.GetRewardTemplateById(stageTemplate.StageBox);
            rewarDisplay.Clear();
            rewarDisplay.ShowDrops(rewardTemplat.Rewards);


            // ModelId is a string, and int.Parse throws if it is not a plain integer.
            var model = Assets.Scripts.Game.Manager.HeroManager.Singleton.GetHeroTemplate(int.Parse(stageTemplate.ModelId));
            if (model != null)
            {
                // The previous render model is passed in and the returned one is stored, so
                // repeated SetData calls hand the same field back each time.
                modelChar = LingDiManager.CreateModel(modelChar, model.Model, bodyTexture, "stand");
                modelTipLabel.text = stageTemplate.Cry;
                modelNameLabel.Text = model.Name;
                modelNameLabel.Color = ColorType.GetColorByStar(model.Star);
            }
            else
            {
                // With no template, the model, tip and name from any earlier call stay as they
                // were.
                Debug.Log(string.Format("hero {0} is null!", stageTemplate.ModelId));
            }
        }

        private void OnChallenge(object sender, System.EventArgs e)
        {
            WindowManager.HideWindow(Constant.WindowType.WINDOW_CITY_INFO);
            // The stage id is stored on LingDiManager and the battle type is set to Lingdi before
            // the battle request is sent.
            LingDiManager.Singleton.battleStageId = stageTemplate.Id;
            BattleResult.SetBattleTypeViaPveType(RaidConstent.PveBattleType.Lingdi);
            BattleResult.RequestPveBattle(stageTemplate.Id, 1);
        }
    }
}
