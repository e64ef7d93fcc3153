/*
 * Decodes four month card messages for Handler.MonthcardHandler, with RegisterActions pairing each
 * MessageID with the parser of the same name. GC_REQ_MONTHCARD_INFO reads a list of
 * MonthCardInfoData records and GC_MONTHCARD_INFO reads one record with the same layout, so the
 * two must change together. The other two parsers read only a byte cardType and extraInfo.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class MonthcardGCMessage : GameMessage
    {
        public MonthcardGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_REQ_MONTHCARD_INFO, GC_REQ_MONTHCARD_INFO);
            Register((int)MessageID.GC_MONTHCARD_INFO, GC_MONTHCARD_INFO);
            Register((int)MessageID.GC_PICK_MONTHCARD_REWARD, GC_PICK_MONTHCARD_REWARD);
            Register((int)MessageID.GC_BUY_MONTHCARD_CHECK, GC_BUY_MONTHCARD_CHECK);
        }

        public void GC_REQ_MONTHCARD_INFO(MsgBuffer data)
        {
            var i = 0; var j = 0;
            var cardList= new System.Collections.Generic.List<MonthCardInfoData>();
            j = data.Body.ReadShort();
            // Each record is two bytes, two booleans and a string. A count of 1 reads those five
            // values, then freeTimes and the message's extraInfo.
            for (i = 0; i < j; i++) {
                cardList.Add(new MonthCardInfoData());
                cardList[i].cardType = data.Body.ReadByte();
                cardList[i].leftDays = data.Body.ReadByte();
                cardList[i].buyOrNot = data.Body.ReadBoolean();
                cardList[i].pickOrNot = data.Body.ReadBoolean();
                cardList[i].extraInfo = data.Body.ReadUTF();
            }
            // freeTimes follows the list, so it can be read only after every card record has been
            // consumed.
            var freeTimes = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.MonthcardHandler.GC_REQ_MONTHCARD_INFO(cardList, freeTimes, extraInfo);
        }

        public void GC_MONTHCARD_INFO(MsgBuffer data)
        {
            // Same record layout as the loop in GC_REQ_MONTHCARD_INFO, followed by the message's
            // own extraInfo.
            var card = new MonthCardInfoData();
            card.cardType = data.Body.ReadByte();
            card.leftDays = data.Body.ReadByte();
            card.buyOrNot = data.Body.ReadBoolean();
            card.pickOrNot = data.Body.ReadBoolean();
            card.extraInfo = data.Body.ReadUTF();
            var extraInfo = data.Body.ReadUTF();
            Handler.MonthcardHandler.GC_MONTHCARD_INFO(card, extraInfo);
        }

        public void GC_PICK_MONTHCARD_REWARD(MsgBuffer data)
        {
            var cardType = data.Body.ReadByte();
            var extraInfo = data.Body.ReadUTF();
            Handler.MonthcardHandler.GC_PICK_MONTHCARD_REWARD(cardType, extraInfo);
        }

        public void GC_BUY_MONTHCARD_CHECK(MsgBuffer data)
        {
            var cardType = data.Body.ReadByte();
            var extraInfo = data.Body.ReadUTF();
            Handler.MonthcardHandler.GC_BUY_MONTHCARD_CHECK(cardType, extraInfo);
        }
    }
}
