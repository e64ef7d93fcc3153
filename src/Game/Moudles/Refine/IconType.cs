namespace Assets.Scripts.Game.Moudles.Refine
{
    /// <summary>
    /// An unset field reads as Hero.
    /// </summary>
    public enum IconType//武将=0  装备=1   道具=2
    {
        Hero = 0,
        Equip = 1,
        Item = 2

    }
}
