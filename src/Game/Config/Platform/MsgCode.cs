namespace Assets.Scripts.Game.Config.Platform
{
    /// <summary>
    /// Result codes an SDK adapter reads from a billing or logout reply. Replies are parsed by name
    /// or number, so the SDK's numeric codes (6000, 6001, 6099, 7002) arrive as plain values; a reply
    /// that does not parse counts as PayFail.
    /// </summary>
    public enum MsgCode
    {
        None = 0,
        PayFail = 1,
    }
}
