/*
 * Sends the four newbie requests through the static MsgBuffer. Three of them write a newbieID int
 * followed by a stepID int; CG_FINISH_NEWBIE_STEP writes a list of ids instead. Each method calls
 * ResetBuffer before writing and SendPackage last.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class NewbieCGMessage : GameMessage
    {
        public NewbieCGMessage() : base() {}
        public static void CG_REQUEST_CURRENTNEWBIE(int newbieID,int stepID)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteInt(newbieID);
            MsgBuffer.Body.WriteInt(stepID);
            SendPackage((int)MessageID.CG_REQUEST_CURRENTNEWBIE, MsgBuffer);
        }

        public static void CG_REQUEST_NEWBIE_REWARD(int newbieID,int stepID)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteInt(newbieID);
            MsgBuffer.Body.WriteInt(stepID);
            SendPackage((int)MessageID.CG_REQUEST_NEWBIE_REWARD, MsgBuffer);
        }

        public static void CG_FINISH_NEWBIE_STEP(System.Collections.Generic.List<int> newbieID)
        {
			ResetBuffer();
            int i = 0; 
            // A short count, then one int per id, so ids [3, 5] go out as 2, 3, 5. An empty list
            // sends only the count 0, and a null list throws at newbieID.Count before SendPackage
            // runs.
            MsgBuffer.Body.WriteShort(newbieID.Count);
            for (i = 0; i < newbieID.Count; i++) {
                MsgBuffer.Body.WriteInt( newbieID[i]);
            }
            SendPackage((int)MessageID.CG_FINISH_NEWBIE_STEP, MsgBuffer);
        }

        public static void CG_FINISH_CURRENT_NEWBIE_STEP(int newbieID,int stepID)
        {
			ResetBuffer();
            MsgBuffer.Body.WriteInt(newbieID);
            MsgBuffer.Body.WriteInt(stepID);
            SendPackage((int)MessageID.CG_FINISH_CURRENT_NEWBIE_STEP, MsgBuffer);
        }



    }
}
