namespace Assets.Scripts.Game.Message.Message
{
    /// <summary>
    /// Ids of the first charge, new gift and outlink messages; values from MessageType.
    /// </summary>
    public enum EngageMessageType
    {
        CG_CLICK_OUTLINK = MessageType.CG_CLICK_OUTLINK,
        CG_EXCHANGE_NEWGIFT = MessageType.CG_EXCHANGE_NEWGIFT,
        CG_FIRST_CHARGE = MessageType.CG_FIRST_CHARGE,
        CG_FIRST_CHARGE_PRIZE = MessageType.CG_FIRST_CHARGE_PRIZE,
        CG_GET_NEWGIFT = MessageType.CG_GET_NEWGIFT,
        CG_NEWGIFT_INFO = MessageType.CG_NEWGIFT_INFO,
        GC_FIRST_CHARGE_PANEL = MessageType.GC_FIRST_CHARGE_PANEL,
        GC_NEWGIFT_INFO = MessageType.GC_NEWGIFT_INFO,
        GC_OUTLINK_INFO = MessageType.GC_OUTLINK_INFO,
    }
}
