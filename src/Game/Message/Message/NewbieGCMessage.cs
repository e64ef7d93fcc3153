/*
 * Decodes three newbie messages for Handler.NewbieHandler. RegisterActions pairs each MessageID
 * with the parser of the same name. Each parser reads data.Body in a fixed order, ends with
 * extraInfo, and forwards the values in the order they were read.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class NewbieGCMessage : GameMessage
    {
        public NewbieGCMessage() : base() {}
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_REQUEST_CURRENTNEWBIE, GC_REQUEST_CURRENTNEWBIE);
            Register((int)MessageID.GC_NEWBIE_REWARD_RESULT, GC_NEWBIE_REWARD_RESULT);
            Register((int)MessageID.GC_FINISH_NEWBIE_STEP, GC_FINISH_NEWBIE_STEP);
        }

        public void GC_REQUEST_CURRENTNEWBIE(MsgBuffer data)
        {
            // Two ints, newbieID then stepID, in the same order the newbie request methods write
            // them.
            var newbieID = data.Body.ReadInt();
            var stepID = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.NewbieHandler.GC_REQUEST_CURRENTNEWBIE(newbieID, stepID, extraInfo);
        }

        public void GC_NEWBIE_REWARD_RESULT(MsgBuffer data)
        {
            // The result is a single boolean read before extraInfo and passed on unchanged.
            var result = data.Body.ReadBoolean();
            var extraInfo = data.Body.ReadUTF();
            Handler.NewbieHandler.GC_NEWBIE_REWARD_RESULT(result, extraInfo);
        }

        public void GC_FINISH_NEWBIE_STEP(MsgBuffer data)
        {
            var i = 0; var j = 0;
            var newbieID= new System.Collections.Generic.List<int>();
            // Short count of ids; the current newbie and step ids are read only after the whole list.
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                newbieID.Add(data.Body.ReadInt());
            }
            var currentNewbieID = data.Body.ReadInt();
            var currentStepID = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.NewbieHandler.GC_FINISH_NEWBIE_STEP(newbieID, currentNewbieID, currentStepID, extraInfo);
        }
    }
}
