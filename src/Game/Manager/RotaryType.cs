namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Nomal is 1 and Luxury is 2. A zero value names neither.
    /// </summary>
    public enum RotaryType
    {
        /// <summary>
        /// 普通
        /// </summary>
        Nomal = 1,
        /// <summary>
        /// 奢华
        /// </summary>
        Luxury = 2
    }
}
