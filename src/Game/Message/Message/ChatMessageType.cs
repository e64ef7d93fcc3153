namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Ids of the chat messages; values from MessageType.
    /// </summary>
    public enum ChatMessageType
    {
        GC_CHAT_DETAIL_INFOS = MessageType.GC_CHAT_DETAIL_INFOS,
        GC_CHAT_MSG = MessageType.GC_CHAT_MSG,
        GC_CHAT_PLAYER_INFO_RESULT = MessageType.GC_CHAT_PLAYER_INFO_RESULT,
        GC_ROLE_INFO_RESULT = MessageType.GC_ROLE_INFO_RESULT,
        GC_VOICE_RESULT = MessageType.GC_VOICE_RESULT,
    }
}
