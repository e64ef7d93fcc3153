/*
 * Holds one chat message in the form ChatManager keeps in memory and writes to disk, with the
 * display time stored as a string.
 */
namespace Assets.Scripts.Game.Manager
{
    public class ChatMessageData
    {
        public string Content;
        public string FromRoleName;
        public long FromRoleUuid;
        public int FromRoleIcon;
        public long FromRoleVIP;
        public int Scope;
        public string ToRoleName;
        public long ToRoleUuid;
        public long VoiceUUID;
        public int VoiceSeconds;
        public string Time;
        public bool IsRead;
        public int FromRoleTemplateId;

        public ChatMessageData()
        {
        }

        /// <summary>
        /// Used by ChatManager.AddChatMessage. Null or empty strings become empty strings, so the
        /// save routines can call ToString on every text field. fromRoleVIP arrives as an int and
        /// is widened into the long field.
        /// </summary>
        public ChatMessageData(string content, string fromRoleName, long fromRoleUuid, int fromRoleIcon, int fromRoleVIP, int scope, string toRoleName, long toRoleUuid, long voiceUUID, int voiceSeconds, string time, int fromRoleTemplateId)
        {
            Content = string.IsNullOrEmpty(content) ? string.Empty : content;
            FromRoleName = string.IsNullOrEmpty(fromRoleName) ? string.Empty : fromRoleName;
            FromRoleUuid = fromRoleUuid;
            FromRoleIcon = fromRoleIcon;
            FromRoleVIP = fromRoleVIP;
            Scope = scope;
            ToRoleName = string.IsNullOrEmpty(toRoleName) ? string.Empty : toRoleName;
            ToRoleUuid = toRoleUuid;
            VoiceUUID = voiceUUID;
            VoiceSeconds = voiceSeconds;
            Time = string.IsNullOrEmpty(time) ? string.Empty : time;
            // Voice messages start as unread and text messages as read, so a 5-second clip gives
            // IsRead false.
            IsRead = voiceSeconds <= 0;
            FromRoleTemplateId = fromRoleTemplateId;
        }
    }
}
