/*
 * Tutorial step that asks the server for the reward of the current guide step and ends after the
 * reply, showing the reward first when the reply is true.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.Guide
{
    public class RewardStep : TutorialStep
    {
        public RewardStep(Template.Newbie.NewbieGuideStepTemplate stepInfo = null)
        {
            InitStep(stepInfo);
        }

        public override void Execute()
        {
            base.Execute();
            // The subscription is made before the request is sent so that the reply cannot be
            // missed; End removes it again.
            NotificationManager.Instance.Subscribe("GC_NEWBIE_REWARD_RESULT", GC_NEWBIE_REWARD_RESULT);
			NewbieCGMessage.CG_REQUEST_NEWBIE_REWARD(GuideManager.Singleton.currentGuideId, stepID);
        }

        void GC_NEWBIE_REWARD_RESULT(MessageObject eb)
        {
            bool ret = (bool)eb.MsgValue;
            if (!ret)
            {
                // A false result ends the step without showing anything.
                End();
            }
            else
            {
                GuideManager.Singleton.ShowReward(rewardId, End, true);
            }
        }

        protected override void End()
        {
            base.End();
            NotificationManager.Instance.UnSubscribe("GC_NEWBIE_REWARD_RESULT", GC_NEWBIE_REWARD_RESULT);
        }
    }
}
