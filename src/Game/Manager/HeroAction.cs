namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// The draw kind that CG_LOTTERY_CHOOSE sends as its type byte: a free single draw, a paid
    /// single draw, or ten draws.
    /// </summary>
    public enum HeroAction
    {
        fromZhandui,
        fromZhujemian,
        tenTimes,
    }
}
