/*
 * Data model for one activity group entry: id, icon, title, brief text, two end times held as long
 * values, and a receive count.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class ActivityGroupInfoData : Model
    {
        public int activityId;
        public int icon;
        public string title;
        public string brief;
        public long endTimeLong;
        public long prizeEndTimeLong;
        public int receiveCount;
        public string extraInfo;
    }
}
