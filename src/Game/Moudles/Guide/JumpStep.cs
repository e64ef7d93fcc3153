/*
 * Tutorial step that jumps to the UI whose id is the first parameter and ends immediately, without
 * waiting for the jump.
 */
using Assets.Scripts.Game.Manager;
namespace Assets.Scripts.Game.Moudles.Guide
{
    public class JumpStep : TutorialStep
    {
        public JumpStep(Template.Newbie.NewbieGuideStepTemplate stepInfo = null)
        {
            InitStep(stepInfo);
        }

        public override void Execute()
        {
            base.Execute();
            JumpUIManager.Singleton.Jump(-1, int.Parse(parameters[0]));
            End();
        }
    }
}
