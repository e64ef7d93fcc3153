/*
 * Purchase limit kinds numbered from 1; a zero default matches no member.
 */
namespace Assets.Scripts.Game.Manager
{
    public enum BuyLimitType
    {
        None = 1,
        Daily = 2,
        Weekly=3,
        Forever=4,
        VIPDaily = 5,
    }
}
