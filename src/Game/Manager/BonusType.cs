/*
 * Bonus kinds with explicit numbers: Energy is 7 and Stamina is 103.
 */
namespace Assets.Scripts.Game.Manager
{
    public enum BonusType
    {
        
        /// <summary>
        /// 精力
        /// </summary>
        Energy = 7,

        Stamina = 103
    }
}
