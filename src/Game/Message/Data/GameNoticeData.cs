/*
 * Data model for one notice. Start and end times are held as strings rather than long values,
 * alongside titles, content, and interface, tag and order numbers.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GameNoticeData : Model
    {
        public string briefTitle;
        public string title;
        public string startTime;
        public string endTime;
        public string content;
        public int interfaceId;
        public int tag;
        public int orderNum;
        public string extraInfo;
    }
}
