/*
 * Decodes engagement replies: first-charge panel state, newcomer gift state and outside-link info.
 * RegisterActions binds three EngageMessageType codes to readers that consume data.Body in order
 * and pass the values to static EngageHandler methods.
 */
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class EngageGCMessage : GameMessage
    {
         public EngageGCMessage()
         {

         }
        public override void RegisterActions()
            {
                Register((int)EngageMessageType.GC_FIRST_CHARGE_PANEL, GC_FIRST_CHARGE_PANEL);
                Register((int)EngageMessageType.GC_NEWGIFT_INFO, GC_NEWGIFT_INFO);
                Register((int)EngageMessageType.GC_OUTLINK_INFO, GC_OUTLINK_INFO);

            }
            public void GC_FIRST_CHARGE_PANEL(MsgBuffer data)
            {
                int inservice = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();

                EngageHandler.GC_FIRST_CHARGE_PANEL(inservice, extraInfo);
            }
            /// <summary>
            /// finished is read as a single byte rather than an int or boolean, and the read must
            /// stay a byte to keep extraInfo aligned.
            /// </summary>
            public void GC_NEWGIFT_INFO(MsgBuffer data)
            {
                byte finished = data.Body.ReadByte();
                string extraInfo = data.Body.ReadUTF();

                EngageHandler.GC_NEWGIFT_INFO(finished, extraInfo);
            }
            /// <summary>
            /// url comes before gainDiamond, and both precede the closing extraInfo.
            /// </summary>
            public void GC_OUTLINK_INFO(MsgBuffer data)
            {
                string url = data.Body.ReadUTF();
                int gainDiamond = data.Body.ReadInt();
                string extraInfo = data.Body.ReadUTF();

                EngageHandler.GC_OUTLINK_INFO(url, gainDiamond, extraInfo);
            }
        }
    }
