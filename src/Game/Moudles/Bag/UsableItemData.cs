using Assets.Scripts.Game.Manager;

namespace Assets.Scripts.Game.Moudles.Bag
{
    /// <summary>
    /// Usable item sub types (UsableItemTemplate.SubType) that the bag sorts first. Box is the
    /// sub type ItemManager.UseItemType calls Box; no table names the numbers of the others, so
    /// they follow after the last UseItemType value.
    /// </summary>
    public enum UsableItemData
    {
        Box = ItemManager.UseItemType.Box,
        GoldCaddy = 8,
        ExpCaddy,
        ActionPoint,
        DiliPoint,
        SkillScroll,
        HeroCaddy
    }
}
