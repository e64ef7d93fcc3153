namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Player property ids that RoleProperties does not hold. NEW_ART_MODULE set to 1 sends the
    /// equipment jumps to the newer window (JumpUIManager).
    /// </summary>
    public enum PropertyTypeData
    {
        NEW_ART_MODULE,
    }
}
