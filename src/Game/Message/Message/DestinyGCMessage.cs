/*
 * Decodes destiny wheel replies from the server. RegisterActions binds five DestinyMessageType
 * codes to readers that each take at most one int before the closing extraInfo string. The readers
 * forward the values to static DestinyHandler methods.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class DestinyGCMessage : GameMessage
    {
        public DestinyGCMessage()
        {

        }

        public override void RegisterActions()
        {
            Register((int)DestinyMessageType.GC_DESTINY, GC_DESTINY);
            Register((int)DestinyMessageType.GC_DESTINY_OPEN_SUCC, GC_DESTINY_OPEN_SUCC);
            Register((int)DestinyMessageType.GC_DESTINY_CHANGE_TEMPLATE, GC_DESTINY_CHANGE_TEMPLATE);
            Register((int)DestinyMessageType.GC_DESTINY_CHOOSE_REWARD, GC_DESTINY_CHOOSE_REWARD);
            Register((int)DestinyMessageType.GC_DESTINY_RECIEVE_SUCC, GC_DESTINY_RECIEVE_SUCC);

        }

        /// <summary>
        /// currId is the only field before extraInfo.
        /// </summary>
        public void GC_DESTINY(MsgBuffer data)
        {
            int currId = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            DestinyHandler.GC_DESTINY(currId, extraInfo);
        }
        public void GC_DESTINY_OPEN_SUCC(MsgBuffer data)
        {
            int id = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            DestinyHandler.GC_DESTINY_OPEN_SUCC(id, extraInfo);
        }
        /// <summary>
        /// GC_DESTINY_CHANGE_TEMPLATE and GC_DESTINY_CHOOSE_REWARD share one layout, an int
        /// templateId then extraInfo. They reach different handler methods only through their
        /// separate type codes.
        /// </summary>
        public void GC_DESTINY_CHANGE_TEMPLATE(MsgBuffer data)
        {
            int templateId = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            DestinyHandler.GC_DESTINY_CHANGE_TEMPLATE(templateId, extraInfo);
        }
        public void GC_DESTINY_CHOOSE_REWARD(MsgBuffer data)
        {
            int templateId = data.Body.ReadInt();
            string extraInfo = data.Body.ReadUTF();

            DestinyHandler.GC_DESTINY_CHOOSE_REWARD(templateId, extraInfo);
        }
        /// <summary>
        /// The body holds only extraInfo, so this packet carries no reward fields.
        /// </summary>
        public void GC_DESTINY_RECIEVE_SUCC(MsgBuffer data)
        {
            string extraInfo = data.Body.ReadUTF();

            DestinyHandler.GC_DESTINY_RECIEVE_SUCC(extraInfo);
        }
    }
}
