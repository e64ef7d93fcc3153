namespace Assets.Scripts.Game
{
    /// <summary>
    /// Ids of the home bottom-right functions, as passed to RemindFlagManager.OnChangeHomeFuncFlagState
    /// (the index of the button's remind flag: destiny 0, fight soul 1, equip 2, hero 3, formation 4,
    /// bag 5; WindowEquipment passes 2 and WindowHero 3) and used as the function id when jumping.
    /// </summary>
    public class FuncId
    {
        public const int EQUIP = 2;
        public const int HERO = 3;
        public const int ITEM = 5;
    }
}
