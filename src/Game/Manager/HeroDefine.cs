namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Star limits for hero refining (stars follow ColorType: 1 white, 2 green, 3 blue, 4 purple).
    /// </summary>
    public static class HeroDefine
    {
        /// <summary>
        /// Heroes below this star cannot be refined.
        /// </summary>
        public const int REFINE_MIN_STAR = 2;

        /// <summary>
        /// Purple: left out of the quick-add batches, and confirmed before refining.
        /// </summary>
        public const int REFINE_NOT_STAR = 4;
    }
}
