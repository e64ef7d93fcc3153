using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Hero property ids read with HeroManager.GetHeroProperty (the HERO_* codes of
    /// RoleProperties).
    /// </summary>
    public enum HeroProperty
    {
        EXP = RoleProperties.HERO_CURRENT_EXP,
        LEVEL = RoleProperties.HERO_LEVEL,
        /// <summary>
        /// Team slot; -1 or 255 when the hero is not in the team.
        /// </summary>
        LOCATE_TYPE = RoleProperties.HERO_TEAM_POSITION,
        IMPROVE_LEVEL = RoleProperties.HERO_IMPROVE_LEVEL,
        /// <summary>
        /// 0 when the hero is free to be refined (not locked).
        /// </summary>
        REFINE_STATE = RoleProperties.HERO_LOCK_STATUS,
        /// <summary>
        /// Fate (tianming) level, which rebirth gives back together with level and improve level.
        /// </summary>
        COMPOSE_COUNT = RoleProperties.HERO_FATE_LEVEL,
        /// <summary>
        /// Read on the player by FaceBattle: at 2 or less the battle camera does not rotate.
        /// </summary>
        SPECIAL_SPEED,
    }
}
