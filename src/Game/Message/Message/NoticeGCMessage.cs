/*
 * Decodes the notice list for Handler.NoticeHandler; RegisterActions registers its only parser,
 * GC_NOTICE_INFO_LIST.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class NoticeGCMessage : GameMessage
    {
        public NoticeGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_NOTICE_INFO_LIST, GC_NOTICE_INFO_LIST);
        }

        public void GC_NOTICE_INFO_LIST(MsgBuffer data)
        {
            var i = 0; var j = 0;
            var noticeList= new System.Collections.Generic.List<NoticeData>();
            // A short count of NoticeData records, each two bytes followed by four strings, the
            // last being the record's extraInfo. The message's own extraInfo comes after the whole
            // list, so a count of 0 reads it immediately.
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                noticeList.Add(new NoticeData());
                noticeList[i].noticeType = data.Body.ReadByte();
                noticeList[i].stat = data.Body.ReadByte();
                noticeList[i].name = data.Body.ReadUTF();
                noticeList[i].title = data.Body.ReadUTF();
                noticeList[i].content = data.Body.ReadUTF();
                noticeList[i].extraInfo = data.Body.ReadUTF();
            }
            var extraInfo = data.Body.ReadUTF();
            Handler.NoticeHandler.GC_NOTICE_INFO_LIST(noticeList, extraInfo);
        }
    }
}
