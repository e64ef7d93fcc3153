/*
 * Decodes the server's mail messages and forwards them to Handler.MailHandler. RegisterActions
 * pairs five MessageID values with the parsers of the same name. Each parser reads data.Body in a
 * fixed order and ends with an extraInfo string. GC_MAIL_LIST and GC_MAIL_UPDATE both build
 * MailInfoData from the same ten-field record layout, so any change to that record must be made in
 * both.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class MailGCMessage : GameMessage
    {
        public MailGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_DEL_MAIL_SUCCESS, GC_DEL_MAIL_SUCCESS);
            Register((int)MessageID.GC_MAIL_LIST, GC_MAIL_LIST);
            Register((int)MessageID.GC_MAIL_UPDATE, GC_MAIL_UPDATE);
            Register((int)MessageID.GC_SEND_MAIL, GC_SEND_MAIL);
            Register((int)MessageID.GC_HAS_NEW_MAIL, GC_HAS_NEW_MAIL);
        }

        public void GC_DEL_MAIL_SUCCESS(MsgBuffer data)
        {
            var i = 0; var j = 0;
            var uuidlist= new System.Collections.Generic.List<string>();
            // Deleted uuids come back as a short count plus that many UTF strings, the same shape
            // CG_DEL_ALL_MAIL writes.
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                uuidlist.Add(data.Body.ReadUTF());
            }
            var extraInfo = data.Body.ReadUTF();
            Handler.MailHandler.GC_DEL_MAIL_SUCCESS(uuidlist, extraInfo);
        }

        public void GC_MAIL_LIST(MsgBuffer data)
        {
            var i = 0; var j = 0;
            var mail= new System.Collections.Generic.List<MailInfoData>();
            j = data.Body.ReadShort();
            // Each entry is added first and then filled through mail[i]. This works because i is
            // always the index of the element just added.
            for (i = 0; i < j; i++) {
                mail.Add(new MailInfoData());
                // Record layout: four strings, two ints, two longs, one int, and finally the
                // record's own extraInfo string.
                mail[i].uuid = data.Body.ReadUTF();
                mail[i].title = data.Body.ReadUTF();
                mail[i].sendName = data.Body.ReadUTF();
                mail[i].content = data.Body.ReadUTF();
                mail[i].mailType = data.Body.ReadInt();
                mail[i].mailStatus = data.Body.ReadInt();
                mail[i].createTime = data.Body.ReadLong();
                mail[i].updateTime = data.Body.ReadLong();
                mail[i].funcId = data.Body.ReadInt();
                mail[i].extraInfo = data.Body.ReadUTF();
            }
            // This extraInfo belongs to the whole message, separate from each mail's extraInfo
            // read inside the loop. With a count of 0 it is the next value after the count.
            var extraInfo = data.Body.ReadUTF();
            Handler.MailHandler.GC_MAIL_LIST(mail, extraInfo);
        }

        public void GC_MAIL_UPDATE(MsgBuffer data)
        {
            // Single-mail form of the GC_MAIL_LIST record, read field for field in the same order.
            var mail = new MailInfoData();
            mail.uuid = data.Body.ReadUTF();
            mail.title = data.Body.ReadUTF();
            mail.sendName = data.Body.ReadUTF();
            mail.content = data.Body.ReadUTF();
            mail.mailType = data.Body.ReadInt();
            mail.mailStatus = data.Body.ReadInt();
            mail.createTime = data.Body.ReadLong();
            mail.updateTime = data.Body.ReadLong();
            mail.funcId = data.Body.ReadInt();
            mail.extraInfo = data.Body.ReadUTF();
            var extraInfo = data.Body.ReadUTF();
            Handler.MailHandler.GC_MAIL_UPDATE(mail, extraInfo);
        }

        public void GC_SEND_MAIL(MsgBuffer data)
        {
            // resultCode is a byte and resultMsg a string. Both go to the handler as read, with no
            // check on the code here.
            var resultCode = data.Body.ReadByte();
            var resultMsg = data.Body.ReadUTF();
            var extraInfo = data.Body.ReadUTF();
            Handler.MailHandler.GC_SEND_MAIL(resultCode, resultMsg, extraInfo);
        }

        public void GC_HAS_NEW_MAIL(MsgBuffer data)
        {
            var extraInfo = data.Body.ReadUTF();
            Handler.MailHandler.GC_HAS_NEW_MAIL(extraInfo);
        }
    }
}
