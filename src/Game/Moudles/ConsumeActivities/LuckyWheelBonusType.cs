namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    /// <summary>
    /// LuckyWheelBonusConfig.BonusType: 1 is a reward tile (see WindowRotaryTable), the pool tile
    /// is the other kind.
    /// </summary>
    public enum LuckyWheelBonusType
    {
        PoolBonus = 2
    }
}
