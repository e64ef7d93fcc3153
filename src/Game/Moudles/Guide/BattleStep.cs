/*
 * Tutorial step that plays a guide battle and finishes when the battle's completion callback calls
 * End.
 */
using Assets.Scripts.Game.Manager;
namespace Assets.Scripts.Game.Moudles.Guide
{
    public class BattleStep : TutorialStep
    {
        public BattleStep(Template.Newbie.NewbieGuideStepTemplate stepInfo = null)
        {
            InitStep(stepInfo);
        }

        protected override void ParseParameters()
        {
            base.ParseParameters();
            // The first two parameters are the dialog ids for before and after the battle, stored
            // on GuideManager; an empty parameter leaves that stored id as it was.
            if (!string.IsNullOrEmpty(parameters[0]))
            {
                GuideManager.Singleton.guideBattleBeforeDialogId = int.Parse(parameters[0]);
            }
            if (!string.IsNullOrEmpty(parameters[1]))
            {
                GuideManager.Singleton.guideBattleAfterDialogId = int.Parse(parameters[1]);
            }
        }

        public override void Execute()
        {
            base.Execute();
            GuideManager.Singleton.ShowBattle(End);
        }
    }
}
