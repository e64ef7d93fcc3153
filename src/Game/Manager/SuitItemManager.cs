namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Usable-item sub types of the destiny mechanical-skeleton suit items, continuing
    /// ItemManager.UseItemType (1 to 7).
    /// </summary>
    public class SuitItemManager
    {
        public enum UseItemType
        {
            DestinymechanicalskeletonPiece = 8,
            DestinymechanicalskeletonSuit = 9,
            DestinymechanicalskeletonEquipment = 10
        }
    }
}
