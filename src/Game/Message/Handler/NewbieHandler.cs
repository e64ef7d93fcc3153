/*
 * Turns newbie-guide server messages into local notifications, each keyed by a string equal to the
 * handler's name and carrying the message fields as an object array without extraInfo.
 */
namespace Assets.Scripts.Game.Message.Handler
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Game.Manager;
    using System.Collections.Generic;

    internal class NewbieHandler
    {
        internal static void GC_NEWBIE_REWARD_RESULT(bool result, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_NEWBIE_REWARD_RESULT", new object[] { result });
        }

        internal static void GC_FINISH_NEWBIE_STEP(List<int> newbieID, int currentNewbieID, int currentStepID, string extraInfo)
        {
            // Init on the guide manager runs first, so it has finished before any listener
            // receives the step data.
            GuideManager.Singleton.Init();
            NotificationManager.Instance.Notify("GC_FINISH_NEWBIE_STEP", new object[] { newbieID, currentNewbieID, currentStepID });
        }

        internal static void GC_REQUEST_CURRENTNEWBIE(int newbieID, int stepID, string extraInfo)
        {
            NotificationManager.Instance.Notify("GC_REQUEST_CURRENTNEWBIE", new object[] { newbieID, stepID });
        }
    }
}
