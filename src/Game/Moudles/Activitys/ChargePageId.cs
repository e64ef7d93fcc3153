namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// Tab of the recharge window passed as its data: 0 the VIP tab, 1 the recharge tab.
    /// </summary>
    public enum ChargePageId
    {
        RechargeCard = 1
    }
}
