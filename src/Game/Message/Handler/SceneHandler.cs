/*
 * Handles scene messages; only entering the game has an effect, posting the string key
 * "_GC_ENTER_GAME" with a null payload.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Handler
{
    /// <summary>
    /// 场景消息处理
    /// </summary>
    public class SceneHandler
    {
        public static void GC_ENTER_GAME(string extraInfo)
        {
            NotificationManager.Instance.Notify("_GC_ENTER_GAME", null);
        }

        public static void GC_CALL_REINFORCE(string name, string raidName, int raidId, string extraInfo)
        {

        }

        public static void GC_RAID_CHAPTER_INFO(RaidChapterInfoData chapterInfo, string extraInfo)
        {
        }
    }
}
