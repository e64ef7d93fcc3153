/*
 * Builds and sends client-to-server player and login packets. Every method is static and follows
 * the same three steps on the shared static GameMessage.MsgBuffer: ResetBuffer, write the
 * arguments into Body in parameter order, then SendPackage with the packet id. Because one static
 * buffer is shared, each packet must be fully written and sent before another one is started. The
 * write order defines the layout the receiver has to read.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Message {
    public class PlayerCGMessage : GameMessage {
        public PlayerCGMessage () {
        }
        /// <summary>
        /// Sends a single byte, the sex value, which is passed through with no range check here.
        /// </summary>
        public static void CG_LOGIN_GET_NAME (byte sex) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteByte (sex);
            GameMessage.SendPackage ((int)PACKET.CG_LOGIN_GET_NAME, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// Three credential strings come first, then the bool cookieLogin, then the int deviceType,
        /// then five device and locale strings. The receiver must read the bool and the int at
        /// exactly those positions.
        /// </summary>
        public static void CG_PLAYER_LOGIN (string account, string password, string cookieValue, bool cookieLogin, int deviceType, string deviceModel, string deviceOSVersion, string deviceUUID, string appversion, string localeType) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteUTF (account);
            GameMessage.MsgBuffer.Body.WriteUTF (password);
            GameMessage.MsgBuffer.Body.WriteUTF (cookieValue);
            GameMessage.MsgBuffer.Body.WriteBoolean (cookieLogin);
            GameMessage.MsgBuffer.Body.WriteInt (deviceType);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceModel);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceOSVersion);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceUUID);
            GameMessage.MsgBuffer.Body.WriteUTF (appversion);
            GameMessage.MsgBuffer.Body.WriteUTF (localeType);
            GameMessage.SendPackage ((int)PACKET.CG_PLAYER_LOGIN, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// Seven strings are written, then charUUID as the only long, placed last.
        /// </summary>
        public static void CG_REPORT_DEVICE (string appId, string deviceModel, string deviceOSVersion, string deviceUUID, string appversion, string localeType, string devicetoken, long charUUID) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteUTF (appId);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceModel);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceOSVersion);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceUUID);
            GameMessage.MsgBuffer.Body.WriteUTF (appversion);
            GameMessage.MsgBuffer.Body.WriteUTF (localeType);
            GameMessage.MsgBuffer.Body.WriteUTF (devicetoken);
            GameMessage.MsgBuffer.Body.WriteLong (charUUID);
            GameMessage.SendPackage ((int)PACKET.CG_REPORT_DEVICE, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// Writes the quick-account pair, then the account pair, then the same device fields as
        /// CG_PLAYER_LOGIN but without its cookie string and flag.
        /// </summary>
        public static void CG_QUICKER_BIND (string quickAccount, string quickPassword, string account, string password, int deviceType, string deviceModel, string deviceOSVersion, string deviceUUID, string appversion, string localeType) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteUTF (quickAccount);
            GameMessage.MsgBuffer.Body.WriteUTF (quickPassword);
            GameMessage.MsgBuffer.Body.WriteUTF (account);
            GameMessage.MsgBuffer.Body.WriteUTF (password);
            GameMessage.MsgBuffer.Body.WriteInt (deviceType);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceModel);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceOSVersion);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceUUID);
            GameMessage.MsgBuffer.Body.WriteUTF (appversion);
            GameMessage.MsgBuffer.Body.WriteUTF (localeType);
            GameMessage.SendPackage ((int)PACKET.CG_QUICKER_BIND, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// Has no payload: the buffer is reset and sent with only the packet id.
        /// </summary>
        public static void CG_INITROLE_TEMPLATE () {
            GameMessage.ResetBuffer ();
            GameMessage.SendPackage ((int)PACKET.CG_INITROLE_TEMPLATE, GameMessage.MsgBuffer);
        }
        public static void CG_CREATE_ROLE (byte sex, string name) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteByte (sex);
            GameMessage.MsgBuffer.Body.WriteUTF (name);
            GameMessage.SendPackage ((int)PACKET.CG_CREATE_ROLE, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// roleUUID is written as an 8-byte long. This matches the long roleUUID that
        /// PlayerGCMessage.GC_ROLE_LIST reads into each RoleInfoData.
        /// </summary>
        public static void CG_ROLE_ENTER (long roleUUID) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteLong (roleUUID);
            GameMessage.SendPackage ((int)PACKET.CG_ROLE_ENTER, GameMessage.MsgBuffer);
        }
        public static void CG_IOS_PUSH_TOKEN (string token) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteUTF (token);
            GameMessage.SendPackage ((int)PACKET.CG_IOS_PUSH_TOKEN, GameMessage.MsgBuffer);
        }
        public static void CG_REQUEST_VIP_PRIORITIES () {
            GameMessage.ResetBuffer ();
            GameMessage.SendPackage ((int)PACKET.CG_REQUEST_VIP_PRIORITIES, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// Writes sid, platformID, platformUID and extraInfo in that order, so a single int sits
        /// between three strings.
        /// </summary>
        public static void CG_THIRD_PLATFORM_SID_CHECK (string sid, int platformID, string platformUID, string extraInfo) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteUTF (sid);
            GameMessage.MsgBuffer.Body.WriteInt (platformID);
            GameMessage.MsgBuffer.Body.WriteUTF (platformUID);
            GameMessage.MsgBuffer.Body.WriteUTF (extraInfo);
            GameMessage.SendPackage ((int)PACKET.CG_THIRD_PLATFORM_SID_CHECK, GameMessage.MsgBuffer);
        }
        /// <summary>
        /// Uses the same layout as CG_PLAYER_LOGIN with one extra extraInfo string appended at the
        /// end, and is sent under its own packet id.
        /// </summary>
        public static void CG_PLAYER_LOGIN_V2 (string account, string password, string cookieValue, bool cookieLogin, int deviceType, string deviceModel, string deviceOSVersion, string deviceUUID, string appversion, string localeType, string extraInfo) {
            GameMessage.ResetBuffer ();
            GameMessage.MsgBuffer.Body.WriteUTF (account);
            GameMessage.MsgBuffer.Body.WriteUTF (password);
            GameMessage.MsgBuffer.Body.WriteUTF (cookieValue);
            GameMessage.MsgBuffer.Body.WriteBoolean (cookieLogin);
            GameMessage.MsgBuffer.Body.WriteInt (deviceType);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceModel);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceOSVersion);
            GameMessage.MsgBuffer.Body.WriteUTF (deviceUUID);
            GameMessage.MsgBuffer.Body.WriteUTF (appversion);
            GameMessage.MsgBuffer.Body.WriteUTF (localeType);
            GameMessage.MsgBuffer.Body.WriteUTF (extraInfo);
            GameMessage.SendPackage ((int)PACKET.CG_PLAYER_LOGIN_V2, GameMessage.MsgBuffer);
        }
    }
}
