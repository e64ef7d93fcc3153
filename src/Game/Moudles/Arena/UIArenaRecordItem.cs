/*
 * List item that only loads the Arena/Item_Record prefab and binds no data.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Game.Widget;

    public class UIArenaRecordItem : ListItem
    {
        public UIArenaRecordItem()
        {
            Load("Arena/Item_Record", null);
        }
    }
}
