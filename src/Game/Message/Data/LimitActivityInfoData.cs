/*
 * Data model for one limited activity: type, icon, name, title, brief text and a long end time.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class LimitActivityInfoData : Model
    {
        public int activityType;
        public int icon;
        public string name;
        public string title;
        public string brief;
        public long endTimeLong;
        public string extraInfo;
    }
}
