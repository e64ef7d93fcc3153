namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// Team positions (HERO_TEAM_POSITION): 0 to 5 the main team (0 the player's own character),
    /// 6 and up the partners, 255 not in the team.
    /// </summary>
    public enum HeroPositon
    {
        Left = 0,
        SuperSoldier = 5,
        NormalSoldier = 6,
        Unset = 255,
    }
}
