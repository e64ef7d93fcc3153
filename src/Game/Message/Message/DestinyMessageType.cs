/*
 * Gives the destiny message ids a typed name; each member takes its number from the MessageType
 * constant of the same name, so the ids never diverge.
 */
namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Ids of the destiny messages; values from MessageType.
    /// </summary>
    public enum DestinyMessageType
    {
        CG_DESTINY = MessageType.CG_DESTINY,
        CG_DESTINY_OPEN = MessageType.CG_DESTINY_OPEN,
        CG_DESTINY_RECIEVE = MessageType.CG_DESTINY_RECIEVE,
        GC_DESTINY = MessageType.GC_DESTINY,
        GC_DESTINY_CHANGE_TEMPLATE = MessageType.GC_DESTINY_CHANGE_TEMPLATE,
        GC_DESTINY_CHOOSE_REWARD = MessageType.GC_DESTINY_CHOOSE_REWARD,
        GC_DESTINY_OPEN_SUCC = MessageType.GC_DESTINY_OPEN_SUCC,
        GC_DESTINY_RECIEVE_SUCC = MessageType.GC_DESTINY_RECIEVE_SUCC,
    }
}
