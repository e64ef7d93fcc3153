namespace Assets.Scripts.Game.Moudles.Bag
{
    /// <summary>
    /// Hand direction for a guide PointStep, as TopGuidePoint lays out directions 0 to 4.
    /// </summary>
    public class PointDir
    {
        /// <summary>
        /// Direction 0: the hand sits below and right of the target and points up at it.
        /// </summary>
        public const int Up = 0;
    }
}
