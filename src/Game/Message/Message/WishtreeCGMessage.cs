/*
 * Sends the wish tree requests: info, pick, refresh and pick-all. Each method resets the shared
 * static MsgBuffer and sends its MessageType with an empty body, since none of these methods write
 * any fields.
 */
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Message.Message
{
    public class WishtreeCGMessage : GameMessage
    {
        public WishtreeCGMessage()
        { }

        public static void CG_WISH_TREE_INFO()//向服务器请求许愿树信息
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WISH_TREE_INFO, MsgBuffer);
        }

        public static void CG_WISH_TREE_PICK()//请求领取礼包
        {
            ResetBuffer();

            SendPackage(MessageType.CG_WISH_TREE_PICK, MsgBuffer);
        }

        public static void CG_WISH_TREE_REFRESH()//请求刷新礼包
        {
            ResetBuffer();

            SendPackage(MessageType.CG_WISH_TREE_REFRESH, MsgBuffer);
        }
        /// <summary>
        /// Like the pick request, pick-all writes nothing into the body.
        /// </summary>
        public static void CG_WISH_TREE_PICK_ALL()
        {
            ResetBuffer();
            SendPackage(MessageType.CG_WISH_TREE_PICK_ALL, MsgBuffer);
        }
    }
}
