/*
 * Tutorial step that shows a talk sequence, optionally after a delay and only once a given window
 * is current, and ends when the talk finishes.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Newbie;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class TalkStep : TutorialStep
    {
        int talkID;
        int delay;
        int needWindowId;

        public TalkStep(NewbieGuideStepTemplate stepInfo = null)
        {
            InitStep(stepInfo);
        }

        protected override void ParseParameters()
        {
            base.ParseParameters();
            // The talk id must parse as an integer. Delay and window id default to 0 when empty,
            // which means no wait and no window requirement.
            talkID = int.Parse(parameters[0]);
            delay = string.IsNullOrEmpty(parameters[1]) ? 0 : int.Parse(parameters[1]);
            needWindowId = string.IsNullOrEmpty(parameters[2]) ? 0 : int.Parse(parameters[2]);
        }

        public override void Execute()
        {
            base.Execute();
            if (delay != 0)
            {
                GameUtils.DelayExcute(delay, () => 
                { 
                    Run(); 
                });
            }
            else
            {
                Run();
            }
        }

        /// <summary>
        /// With a window id set, Run compares it with the current window and, on a mismatch,
        /// schedules itself again after a DelayExcute of 1. For example, id 5 keeps polling until
        /// window 5 is current.
        /// </summary>
        private void Run()
        {
            if (needWindowId != 0)
            {
                if (WindowManager.CurrentWindow == needWindowId)
                {
                    GuideManager.Singleton.ShowTalk(talkID, End);
                }
                else
                {
                    GameUtils.DelayExcute(1, () => 
                    {
                        Run();
                    });
                }
            }
            else
            {
                GuideManager.Singleton.ShowTalk(talkID, End);
            }
        }
    }
}
