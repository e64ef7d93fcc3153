/*
 * Gives the common message ids a typed name; each member takes its number from the MessageType
 * constant of the same name, so the two always hold the same ids.
 */
namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Ids of the common messages (ping, system notice, consume, pop message); values from MessageType.
    /// </summary>
    public enum CommonMessageType
    {
        /// <summary>
        /// Every value is set explicitly, so the order of members doesn't affect any value; each
        /// name must match its MessageType constant exactly.
        /// </summary>
        CG_ALERT_BOX_CLICK = MessageType.CG_ALERT_BOX_CLICK,
        CG_CONFIRM_CONSUME = MessageType.CG_CONFIRM_CONSUME,
        CG_DEBUG_CMD_MSG = MessageType.CG_DEBUG_CMD_MSG,
        CG_JOIN_BATTLE = MessageType.CG_JOIN_BATTLE,
        CG_PING = MessageType.CG_PING,
        CG_POP_MESSAGE = MessageType.CG_POP_MESSAGE,
        CG_REQUEST_CONSUME = MessageType.CG_REQUEST_CONSUME,
        CG_REQUEST_WEBURL = MessageType.CG_REQUEST_WEBURL,
        GC_ALERT_BOX = MessageType.GC_ALERT_BOX,
        GC_CONSUME_COST = MessageType.GC_CONSUME_COST,
        GC_PING = MessageType.GC_PING,
        GC_POP_MESSAGE = MessageType.GC_POP_MESSAGE,
        GC_SYSTEM_MESSAGE = MessageType.GC_SYSTEM_MESSAGE,
        GC_SYSTEM_NOTICE = MessageType.GC_SYSTEM_NOTICE,
        GC_SYS_CONST = MessageType.GC_SYS_CONST,
        GC_WEBURL_RESPONSE = MessageType.GC_WEBURL_RESPONSE,
    }
}
