/*
 * Plain data holder with three public integer fields: level, energy and stamina.
 */
namespace Assets.Scripts.Game.Moudles.MainPlayer
{
    public class LevelUpInfoData
    {
        public int PreLvl;
        public int PreEnergy;
        public int PreStamina;
    }
}
