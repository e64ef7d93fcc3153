/*
 * Decodes server-to-client player and login packets. RegisterActions maps each PACKET id to a
 * method here, and each method reads its fields from data.Body in order and forwards them to the
 * matching static PlayerHandler method. Every packet in this file ends with an extraInfo string.
 * Most carry at most two fields before it, and three carry nothing else.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Game.Message.Handler;
namespace Assets.Scripts.Game.Message.Message {
    public class PlayerGCMessage : GameMessage {
        public PlayerGCMessage () {
        }
        public override void RegisterActions () {
            Register ((int)PACKET.GC_LOGIN_GET_NAME, GC_LOGIN_GET_NAME);
            Register ((int)PACKET.GC_LOGIN_FAILED, GC_LOGIN_FAILED);
            Register ((int)PACKET.GC_QUICKER_BIND_RESULT, GC_QUICKER_BIND_RESULT);
            Register ((int)PACKET.GC_ROLE_LIST, GC_ROLE_LIST);
            Register ((int)PACKET.GC_FAILED_MSG, GC_FAILED_MSG);
            Register ((int)PACKET.GC_CREATE_ROLE_RESULT, GC_CREATE_ROLE_RESULT);
            Register ((int)PACKET.GC_LOGIN_SUCCESS, GC_LOGIN_SUCCESS);
            Register ((int)PACKET.GC_RECONNECTION_SUCCESS, GC_RECONNECTION_SUCCESS);
            Register ((int)PACKET.GC_RECONNECTION_FAILURE, GC_RECONNECTION_FAILURE);
        }
        public void GC_LOGIN_GET_NAME (MsgBuffer data) {
            string name = data.Body.ReadUTF ();
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_LOGIN_GET_NAME (name, extraInfo);
        }
        public void GC_LOGIN_FAILED (MsgBuffer data) {
            string failMsg = data.Body.ReadUTF ();
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_LOGIN_FAILED (failMsg, extraInfo);
        }
        /// <summary>
        /// The success flag is read as a boolean before the description string.
        /// </summary>
        public void GC_QUICKER_BIND_RESULT (MsgBuffer data) {
            bool succ = data.Body.ReadBoolean ();
            string desc = data.Body.ReadUTF ();
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_QUICKER_BIND_RESULT (succ, desc, extraInfo);
        }
        /// <summary>
        /// A short count of RoleInfoData records comes first and the int ticket comes after them.
        /// For a count of 0 the loop is skipped and ticket is the next int read.
        /// </summary>
        public void GC_ROLE_LIST (MsgBuffer data) {
            int _RoleInfoDataListLength = 0;
            int _RoleInfoDataListIndex = 0;
            List<RoleInfoData> _RoleInfoDataList = new List<RoleInfoData> ();
            _RoleInfoDataListLength = data.Body.ReadShort ();
            for (_RoleInfoDataListIndex=0; _RoleInfoDataListIndex<_RoleInfoDataListLength; _RoleInfoDataListIndex++) {
                _RoleInfoDataList.Add (new RoleInfoData ());
                _RoleInfoDataList [_RoleInfoDataListIndex].lastLoginTime = data.Body.ReadLong ();
                _RoleInfoDataList [_RoleInfoDataListIndex].roleUUID = data.Body.ReadLong ();
                _RoleInfoDataList [_RoleInfoDataListIndex].name = data.Body.ReadUTF ();
                // Here level is read as a 2-byte short, unlike the int level fields read in the
                // other packets of these files.
                _RoleInfoDataList [_RoleInfoDataListIndex].level = data.Body.ReadShort ();
                _RoleInfoDataList [_RoleInfoDataListIndex].templateId = data.Body.ReadInt ();
                _RoleInfoDataList [_RoleInfoDataListIndex].extraInfo = data.Body.ReadUTF ();
            }
            int ticket = data.Body.ReadInt ();
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_ROLE_LIST (_RoleInfoDataList, ticket, extraInfo);
        }
        public void GC_FAILED_MSG (MsgBuffer data) {
            string msg = data.Body.ReadUTF ();
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_FAILED_MSG (msg, extraInfo);
        }
        public void GC_CREATE_ROLE_RESULT (MsgBuffer data) {
            bool succ = data.Body.ReadBoolean ();
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_CREATE_ROLE_RESULT (succ, extraInfo);
        }
        /// <summary>
        /// This packet and the two after it carry only extraInfo.
        /// </summary>
        public void GC_LOGIN_SUCCESS (MsgBuffer data) {
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_LOGIN_SUCCESS (extraInfo);
        }
        public void GC_RECONNECTION_SUCCESS (MsgBuffer data) {
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_RECONNECTION_SUCCESS (extraInfo);
        }
        public void GC_RECONNECTION_FAILURE (MsgBuffer data) {
            string extraInfo = data.Body.ReadUTF ();
            PlayerHandler.GC_RECONNECTION_FAILURE (extraInfo);
        }
    }
}
