/*
 * Data model for one mail: string uuid, title, sender name, content, int type and status, long
 * create and update times, and a function id.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class MailInfoData : Model
    {
        public string uuid;
        public string title;
        public string sendName;
        public string content;
        public int mailType;
        public int mailStatus;
        public long createTime;
        public long updateTime;
        public int funcId;
        public string extraInfo;
    }
}
