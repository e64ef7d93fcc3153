namespace Assets.Scripts.Game.Moudles.Battle
{
    /// <summary>
    /// Battle sides as the battle records give them (BattleActionData.camp): 0 is the attacking
    /// side on the left, 1 the defending side on the right (FaceBattle.PlaySkillNameAnimation,
    /// PreViewUtils).
    /// </summary>
    public static class Camp
    {
        public const byte LEFT = 0;
        public const byte RIGHT = 1;
    }

    public static class BattleDefine
    {
        /// <summary>
        /// Side of a skill caster; BATTLE_CAMP_MAX and above pick the model settings of the
        /// combined-skill figures.
        /// </summary>
        public enum BATTLE_CAMP
        {
            BATTLE_CAMP_ATTACKER = Camp.LEFT,
            BATTLE_CAMP_DENFENDER = Camp.RIGHT,
            BATTLE_CAMP_MAX,
        }
    }

    public static class SkillDefine
    {
        /// <summary>
        /// SkillTemplate.SkillType values that get their own display (1 is an ordinary skill).
        /// </summary>
        public enum SkillType
        {
            DAZHAO = 2,
            COMBINE = 3,
        }
    }
}
