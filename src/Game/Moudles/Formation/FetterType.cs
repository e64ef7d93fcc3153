/*
 * Fetter kinds start at 1, and the next two members take 2 and 3.
 */
namespace Assets.Scripts.Game.Moudles.Formation
{
    public enum FetterType
    {
        HeroFetter = 1,
        EquipFetter,
        TreatureFetter
    }
}
