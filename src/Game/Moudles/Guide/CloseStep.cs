/*
 * Tutorial step that hides the window whose id is the first parameter, doing nothing for 0, and
 * then ends at once.
 */
using Assets.Scripts.Core.World;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class CloseStep : TutorialStep
    {
        public CloseStep(Template.Newbie.NewbieGuideStepTemplate stepInfo = null)
        {
            InitStep(stepInfo);
        }

        public override void Execute()
        {
            base.Execute();
            int wId = int.Parse(parameters[0]);
            if (wId != 0)
            {
                WindowManager.HideWindow(wId);
            }
            End();
        }
    }
}
